/*
 * Spawns enemy prefabs into free slots on the roads that the scene's TileManager holds. Each road
 * fills its enemyPositions in order, using the count of its enemies list as the next slot index,
 * so a road is full once the two counts match. Test1 always targets the last road with number1.
 * Test picks random roads until one has room and spawns number1 or number2 there.
 */
using Oblavia.Utils;
using UnityEngine;

public class EnemySpawnTesting : MonoBehaviour
{

    public int enemyCount;

    public TileManager _tileManager;

    public GameObject number1;
    public GameObject number2;

    private void Awake() {
        _tileManager = FindObjectOfType<TileManager>();
    }

    public void SpawnEnemy(RoadData road, GameObject enemy) {
        if (road.enemies.Count < road.enemyPositions.Count) {
            // With 2 enemies and 4 positions, the new enemy takes slot index 2.
            Transform pos = road.enemyPositions[road.enemies.Count];
            GameObject newEnemy = Instantiate(enemy.gameObject, pos.position, Quaternion.identity);
            newEnemy.transform.SetParent(road.transform);
            newEnemy.GetComponent<UpdatePosition>().pos = newEnemy.transform;
            // UpdatePosition then copies this slot's position onto the enemy every frame.
            newEnemy.GetComponent<UpdatePosition>().targetPos = pos;
            road.enemies.Add(newEnemy);
            road.GetComponentInChildren<Animation>().Play();
            print("spawning enemy at tile " + road.name + " and slot " + pos.name);
        } else {
            print("couldnt spawn " + enemy + " at " + road);
        }
    }

    public void Test1() {
        RoadData road = _tileManager._roadDatas[_tileManager._roadDatas.Count - 1];
        SpawnEnemy(road, number1);
    }

    public void Test() {
        if (RoadsFull())
        {
            print("roads full");
        }
        else
        {
            for (int i = 0; i < 10; i++) {
                RoadData randomRoadData = _tileManager._roadDatas[Random.Range(0, _tileManager._roadDatas.Count)];
                if (randomRoadData.enemies.Count >= randomRoadData.enemyPositions.Count)
                {
                    // A full road resets the counter, and i++ makes it 1, so picking continues
                    // until a road with room is found.
                    i = 0;
                }
                else if (UtilsClass.RandomChance(50))
                {
                    SpawnEnemy(randomRoadData, number1);
                    // Setting i to 10 ends the loop after one spawn.
                    i = 10;
                }
                else
                {
                    SpawnEnemy(randomRoadData, number2);
                    i = 10;
                }
            }
        }
    }

    /// <summary>
    /// Returns true when the road list is empty.
    /// </summary>
    private bool RoadsFull()
    {
        foreach(RoadData roadData in _tileManager._roadDatas)
        {
            if (roadData.enemies.Count < roadData.enemyPositions.Count)
            {
                return false;
            }
        }
        return true;
    }
}

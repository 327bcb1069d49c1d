/*
 * Singleton that lays out the combat enemies. Awake gathers the position transforms under this
 * object, and CreateEnemySlots instantiates one slot prefab per enemy at successive positions. It
 * wires each enemy's attack bar to its slot and registers the slot in _enemySlots, which
 * RemoveEnemySlot and the slots themselves later shrink.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySlotManager : MonoBehaviour
{
    public static EnemySlotManager instance;

    public int currentEnemySlot;
    [SerializeField] private GameObject enemySlotObject;
    public List<EnemySlot> _enemySlots = new List<EnemySlot>();
    public List<Transform> enemySlotPositions = new List<Transform>();

    private void Awake()
    {
        if (instance != null)
        {
            Debug.LogWarning("More than one instance of " + name + " found!");
        }

        else
        {
            instance = this;

            // GetComponentsInChildren also returns this object's own transform, which is skipped;
            // every deeper descendant becomes a position, in hierarchy order.
            foreach (var pos in GetComponentsInChildren<Transform>())
            {
                if (pos != transform)
                    enemySlotPositions.Add(pos);
            }
        }
    }

    private void CreateEnemySlot(GameObject enemy, Transform pos)
    {
        GameObject newEnemySlot = Instantiate(enemySlotObject, pos);

        EnemySlot enemySlot = newEnemySlot.GetComponent<EnemySlot>();

        if (enemySlot == null)
        {
            return;
        }

        else
        {
            enemySlot.enemy = enemy;
            enemy.GetComponent<EnemyCombat>().attackProgressBar = enemySlot.attackBar;

            _enemySlots.Add(newEnemySlot.GetComponent<EnemySlot>());
        }
    }

    public void CreateEnemySlots(List<GameObject> enemyList)
    {
        // Slots fill positions from index 0, so enemyList must be no longer than
        // enemySlotPositions.
        currentEnemySlot = 0;

        foreach (GameObject enemy in enemyList)
        {
            print("initializing enemy: " + enemy + " at slot " + currentEnemySlot);
            CreateEnemySlot(enemy, enemySlotPositions[currentEnemySlot]);
            currentEnemySlot++;
        }
    }

    public void RemoveEnemySlot(GameObject enemy)
    {
        foreach (EnemySlot enemySlot in _enemySlots)
        {
            if (enemySlot.enemy == enemy)
            {
                _enemySlots.Remove(enemySlot);
                Destroy(enemySlot.gameObject);
                // Returning right after Remove stops the foreach before it moves on over the
                // changed list, so only the first matching slot is removed.
                return;
            }
        }
    }
}

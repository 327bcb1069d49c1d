/*
 * Walks the player from road tile to road tile in TileManager._roadTiles while LoopManager is in
 * the Looping state. Each frame Loop scans the tiles for one whose position exactly equals the
 * player's; on a match it picks the next tile, wrapping to index 0 after the last, aims nextPos at
 * it, flips the sprite and starts combat if the current road holds enemies. MoveToNextPos then
 * steps toward nextPos, and CountLoop bumps the loop count at the spawn point. State is shared
 * through LoopManager.instance.currentRoad.
 */
using UnityEngine;

/// <summary>
/// manages player's movement onto the next tile
/// </summary>
public class PlayerLoopManager : MonoBehaviour
{
    public static PlayerLoopManager instance;

    private TileManager _tileManager;

    public FloatValue warpSpeedMultiplier;

    [SerializeField] private float playerSpeed;
    [SerializeField] private float rollSpeed;
    public Transform currentRoadTransform;
    public Transform nextRoadTransform;
    /// <summary>
    /// Index of the last tile matched outside the final-tile case; the scan uses it to set
    /// LoopManager's currentRoad.
    /// </summary>
    public int currentRoadIndex;
    private bool currentRoadPositionEqualToPlayer;
    private Vector3 nextPos;

    private Vector3 startPos;
    public SpriteRenderer playerSprite;
    public Animation moveAnim;
    [SerializeField] private bool onFinalRoad;
    [SerializeField] private GameObject finalRoad;

    private void Awake()
    {
        if (instance != null) 
        {
            Debug.LogWarning("More than one instance of " + name + " found!");
        }
        else instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        _tileManager = FindObjectOfType<TileManager>();

        playerSprite = GetComponentInChildren<SpriteRenderer>();

        IterateRoadTiles();

        SetSpawn();
    }

    // Update is called once per frame
    void Update()
    {
        if (LoopManager.instance.gameState == LoopManager.GameState.Looping)
        {
            Loop();

            // Runs after Loop so a newly chosen target is stepped toward in the same frame.
            MoveToNextPos();
            CountLoop();
        }
    }

    private void SetSpawn()
    {
        // The int overload of Random.Range excludes its upper bound, so with 5 roads the spawn
        // index is 0 to 3.
        RoadData currentRoadData = _tileManager._roadDatas[Random.Range(0, _tileManager._roadDatas.Count - 1)];
        LoopManager.instance.currentRoad = currentRoadData.gameObject;
        nextRoadTransform = currentRoadData.transform;
        _tileManager.camp = currentRoadData;
        transform.position = currentRoadData.transform.position;
        nextPos = currentRoadData.transform.position;
        currentRoadData.roadTileSprite.color = Color.green;
        startPos = transform.position;

        // The player now stands on the spawn tile, so this scan matches it, sets the flag and
        // points nextRoadTransform at the following tile.
        IterateRoadTiles();
    }

    private void MoveToNextPos()
    {
        float step = playerSpeed * Time.deltaTime;

        if (LoopManager.instance.timewarp)
        {
            // E.g. playerSpeed 2, multiplier 3 and deltaTime 0.02 give a step of 0.12 units.
            step = playerSpeed * warpSpeedMultiplier.Value * Time.deltaTime;
        }

        else
        {
            step = playerSpeed * Time.deltaTime;
        }

        // MoveTowards never overshoots, so the player lands exactly on nextPos, which the exact
        // position comparisons in IterateRoadTiles and CountLoop depend on.
        transform.position = Vector3.MoveTowards(transform.position, nextPos, step);
    }

    private void Loop()
    {
        IterateRoadTiles();

        if (currentRoadPositionEqualToPlayer && nextRoadTransform != null)
        {
            // Cleared on each arrival; the scan sets it again only when the player again sits
            // exactly on a tile.
            currentRoadPositionEqualToPlayer = false;
            nextPos = nextRoadTransform.position;
            SetPlayerSpriteX();

            if (EnemiesExistOnCurrentRoad())
            {
                CombatManager.instance.InitializeCombat(LoopManager.instance.currentRoad.GetComponent<RoadData>().enemies);
            }
        }
    }

    private void CountLoop()
    {
        // Increments once for every frame in which the position exactly equals the spawn point.
        if (transform.position == startPos)
        {
            LoopManager.instance.loopCount++;
        }
    }

    private void IterateRoadTiles()
    {
        for (int i = 0; i < _tileManager._roadTiles.Count; i++)
        {
            currentRoadTransform = _tileManager._roadTiles[i].transform;
            // Uses currentRoadIndex from earlier matches, not i, so currentRoad is the tile last
            // recorded rather than the one being tested.
            LoopManager.instance.currentRoad = _tileManager._roadTiles[currentRoadIndex];

            if (transform.position == currentRoadTransform.position)
            {
                print("current position equal to player position, determining next position...");
                currentRoadPositionEqualToPlayer = true;

                if (OnFinalRoadTile())
                {
                    print("move to first position in list");
                    LoopManager.instance.currentRoad = FinalRoad();
                    nextRoadTransform = _tileManager._roadTiles[0].transform;
                }

                else
                {
                    print("move to next position");
                    currentRoadIndex = i;
                    // Reached only when the matched tile is not treated as final; the final tile
                    // is sent to the branch above so i + 1 stays in range there.
                    nextRoadTransform = _tileManager._roadTiles[i + 1].transform;
                }
            }
        }
    }

    private bool OnFinalRoadTile()
    {
        // At this point nextRoadTransform still refers to the tile just reached, so this asks
        // whether that tile sits where the last list entry does.
        if (nextRoadTransform.position != FinalRoad().transform.position)
        {
            return false;
        }

        else return true;
    }

    private GameObject FinalRoad()
    {
        GameObject finalRoad = _tileManager._roadTiles[(_tileManager._roadTiles.Count) - 1];
        // Also stores the result in the serialized field so it can be seen in the Inspector.
        this.finalRoad = finalRoad;
        return finalRoad;
    }

    private bool EnemiesExistOnCurrentRoad()
    {
        // The null check guards currentRoad; a non-null road is expected to carry a RoadData.
        if (LoopManager.instance.currentRoad != null && LoopManager.instance.currentRoad.GetComponent<RoadData>().enemies.Count > 0)
        {
            return true;
        }

        else
        {
            return false;
        }
    }

    private bool EnemiesExistOnFinalRoad()
    {
        if (FinalRoad().GetComponent<RoadData>().enemies.Count > 0)
        {
            return true;
        }

        else
        {
            return false;
        }
    }

    /// <summary>
    /// Compares the target with currentRoad; right or down checks come first, so a left-and-down
    /// move, e.g. from (4, 6) to (3, 5), stays unflipped. With no change in x or y the flip is left
    /// as it was.
    /// </summary>
    private void SetPlayerSpriteX()
    {
        // player is moving right
        if (MovingRight() || MovingDown())
        {
            FlipPlayerSpriteX(false);
        }

        // player is moving left
        else if (MovingLeft() || MovingUp())
        {
            FlipPlayerSpriteX(true);
        }
    }

    public void FlipPlayerSpriteX(bool flipX)
    {
        playerSprite.flipX = flipX;
    }

    private bool MovingLeft()
    {
        if (nextRoadTransform.position.x < LoopManager.instance.currentRoad.transform.position.x)
        {
            return true;
        }

        else return false;

    }

    private bool MovingRight()
    {
        if (nextRoadTransform.position.x > LoopManager.instance.currentRoad.transform.position.x)
        {
            return true;
        }

        else return false;
    }

    private bool MovingUp()
    {
        if (nextRoadTransform.position.y > LoopManager.instance.currentRoad.transform.position.y)
        {
            return true;
        }

        else return false;
    }

    private bool MovingDown()
    {
        if (nextRoadTransform.position.y < LoopManager.instance.currentRoad.transform.position.y)
        {
            return true;
        }

        else return false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Marks the current movement target in the Scene view.
        Gizmos.DrawWireSphere(nextPos, 0.25f);
    }
}

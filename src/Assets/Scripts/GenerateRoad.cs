/*
 * Builds a loop of road tile objects around the edge of a rectangular grid anchored at the
 * camera's bottom-left corner. Awake measures the camera view and sizes the grid from width,
 * height and gameScale. GenerateTiles then derives the four road corner cells, seeds a tile at the
 * bottom-left one and extends the road right, up, left and down in turn, adding random one-cell
 * sidesteps that the next sidestep undoes. Tiles and their RoadData sit in parallel lists on the
 * shared TileManager, which the most-recent-tile lookups read back.
 */
using System.Collections.Generic;
using UnityEngine;
using Oblavia.Utils;

public class GenerateRoad : MonoBehaviour
{
    public Grid<bool> grid;
    private TileManager _tileManager;
    public GameObject roadTile;
    private Camera cam;

    public FloatValue gameScale;

    public int width;
    public int height;
    private float cellSize;
    public float gridXOffset;
    public float roadXOffset;
    public float roadYOffset;

    // corners of the background/grid
    private Vector3 bottomLeftCamPos;
    private Vector3 bottomRightCamPos;
    private Vector3 topRightCamPos;

    // corners of the grid
    private Vector3 bottomLeftCellPos;
    private Vector3 bottomRightCellPos;
    private Vector3 topRightCellPos;

    // corners of the subselection to generate the road.
    // increase roadXOffset or roadYOffset to make subselection smaller
    // recommended roadXOffset = 0                  roadYOffset = 0
    // shouldn't be much greater than this
    // or some road tiles buggy behavior
    private Vector3 bottomLeftRoadPos;
    private Vector3 bottomRightRoadPos;
    private Vector3 topRightRoadPos;

    // corners of the subselection next to their respective tiles
    private Vector2 pointA;
    private Vector2 pointB;
    private Vector2 pointC;
    private Vector2 pointD;

    private Direction preferredDirection;

    private Direction lastPreferredDirection;

    /// <summary>
    /// Caps the road only loosely: GenerateTiles makes this many placement attempts after the first
    /// tile, and attempts that land on an occupied position add nothing.
    /// </summary>
    private int maxRoadTiles = 100;
    private int amountOfTilesSinceDirectionChanged = 0;
    /// <summary>
    /// Counts straight tiles since the last sidestep; Path allows a new sidestep only once this
    /// exceeds 1, so at least two straight tiles separate sidesteps.
    /// </summary>
    private int amountOfTilesSinceLastBump = 0;

    private Vector3 goRight;
    private Vector3 goUp;
    private Vector3 goLeft;
    private Vector3 goDown;

    /// <summary>
    /// True after a sidestep away from the line, so the next sidestep goes back the opposite way
    /// and the road returns to its original row or column.
    /// </summary>
    private bool bumped;

    private List<Vector3> borderPositions = new List<Vector3>();
    private List<Vector3> borderCornerPositions = new List<Vector3>();

    /// <summary>
    /// Order matters: cam must be set before the camera corners are read, cellSize before the grid
    /// is sized, and grid must exist before GenerateTiles reads its positions.
    /// </summary>
    private void Awake()
    {
        _tileManager = FindObjectOfType<TileManager>();
        if (cam == null)
        {
            cam = Camera.main;
        }
        cellSize = gameScale.Value;
        preferredDirection = Direction.Right;
        lastPreferredDirection = Direction.Right;

        GetCamCornerPositions();  
        GetGridCornerPositions();

        grid = new Grid<bool>(width, height, cellSize, new Vector3(bottomLeftCellPos.x, bottomLeftCellPos.y, 0));
        
        GenerateTiles();
    }

    private void OnDrawGizmos() 
    {
        Gizmos.color = Color.yellow;

        // Cell positions are lower-left corners, so adding half a cell in x and y moves each
        // sphere to the cell centre.
        Vector2 diag = new Vector2(cellSize * 0.5f, cellSize * 0.5f);

        foreach (Vector3 pos in borderPositions)
        {
            Vector2 vector2Pos = new Vector2(pos.x, pos.y);

            if (vector2Pos == pointA || vector2Pos == pointB || vector2Pos == pointC || vector2Pos == pointD)
            {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(vector2Pos + diag, cellSize * 0.5f);
            }
            else
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawWireSphere(vector2Pos + diag, cellSize * 0.5f);
            }
        }
    }

    private void GenerateTiles()
    {

        CreateRoadCornerPoints();
        CreateBorderPositions();

        preferredDirection = Direction.Right;

        // Seeds the road at pointA only when the shared list is empty, since every later step
        // builds on MostRecentTile.
        if (_tileManager._roadTiles.Count == 0)
        {
            CreateRoadTile(new Vector3(pointA.x, pointA.y, 0));
        }

        if (_tileManager._roadTiles.Count > 0 && _tileManager._roadTiles.Count < maxRoadTiles)
        {
            // Each pass recomputes the direction from the last tile, rebuilds the four neighbour
            // vectors, then adds at most one tile; Down always steps straight with no sidestep.
            for (int i = 0; i < maxRoadTiles; i++)
            {
                SetPreferredDirection();
                UpdateDirectionVectors();
                switch (preferredDirection)
                {
                    case Direction.Right:
                        // On the rightward run the sidestep goes down first and then back up; the
                        // up and left runs pair their sidesteps the same way with their own
                        // perpendicular directions.
                        Path(pointA, goRight, goDown, goUp);
                        break;
                    case Direction.Up:
                        Path(MostRecentTile(), goUp, goRight, goLeft);
                        break;
                    case Direction.Left:
                        Path(MostRecentTile(), goLeft, goUp, goDown);
                        break;
                    case Direction.Down:
                        CreateRoadTile(new Vector3(MostRecentTile().x, MostRecentTile().y - cellSize, MostRecentTile().z));
                        break;
                    default:
                        break;
                }
            }
        }
    }

    private void ClearTiles()
    {
        foreach (GameObject roadTile in _tileManager._roadTiles)
        {
            Destroy(roadTile);
        }
        _tileManager._roadTiles.Clear();
        _tileManager._roadDatas.Clear();
        borderPositions.Clear();
        borderCornerPositions.Clear();
        bumped = false;
    }

    private void UpdateDirectionVectors()
    {
        goRight = new Vector3(MostRecentTile().x + cellSize, MostRecentTile().y, MostRecentTile().z);
        goUp = new Vector3(MostRecentTile().x, MostRecentTile().y + cellSize, MostRecentTile().z);
        goLeft = new Vector3(MostRecentTile().x - cellSize, MostRecentTile().y, MostRecentTile().z);
        goDown = new Vector3(MostRecentTile().x, MostRecentTile().y - cellSize, MostRecentTile().z);
    }

    /// <summary>
    /// Turns counter-clockwise at the corners and otherwise keeps the current direction. With
    /// pointA (0,0), pointB (9,0), pointC (9,9), pointD (0,9) and cellSize 1: moving right, a tile
    /// at x 9 turns Up; moving up, x 8 or more with y 9 or more turns Left; moving left, x 0 turns
    /// Down; moving down, y 0 turns Right.
    /// </summary>
    private void SetPreferredDirection()
    {
        if (MostRecentTile().x >= pointB.x && preferredDirection == Direction.Right)
        {
            preferredDirection = Direction.Up;
        }
        else if (MostRecentTile().x >= pointB.x - cellSize && preferredDirection == Direction.Up 
            && MostRecentTile().y >= pointC.y)
        {
            preferredDirection = Direction.Left;
        }

        else if (MostRecentTile().x <= pointD.x && preferredDirection == Direction.Left)
        {
            preferredDirection = Direction.Down;
        }

        else if (MostRecentTile().y <= pointA.y && preferredDirection == Direction.Down)
        {
            preferredDirection = Direction.Right;
        }
    }

    private void Path(Vector2 startPoint, Vector3 goDirection, Vector3 bumpDirection, Vector3 oppositeBumpDirection)
    {
        // A new direction starts with no pending sidestep and zeroed counters, so a sidestep from
        // the previous run is never undone on the new one.
        if (preferredDirection != lastPreferredDirection)
        {
            bumped = false;
            amountOfTilesSinceLastBump = 0;
            amountOfTilesSinceDirectionChanged = 0;
            lastPreferredDirection = preferredDirection;
        }

        // A sidestep needs a true roll, more than one straight tile since the last sidestep, and a
        // last tile outside the corner regions, which keeps the turns at the corners intact.
        if (UtilsClass.RandomChance(50) &&
            amountOfTilesSinceLastBump > 1 && !AdjacentToCorner())

        {
            if (bumped)
            {
                CreateRoadTile(oppositeBumpDirection);
                amountOfTilesSinceLastBump = 0;
                bumped = !bumped;
            }
            else
            {
                CreateRoadTile(bumpDirection);
                amountOfTilesSinceLastBump = 0;
                bumped = !bumped;
            }
        }

        else
        {
            CreateRoadTile(goDirection);
            amountOfTilesSinceLastBump++;
        }
    }

    private void CreateRoadTile(Vector3 pos)
    {
        // Unity's Vector3 == tolerates tiny float differences, so a tile landing on an existing
        // one is dropped and nothing is added to either list.
        foreach (GameObject roadTile in _tileManager._roadTiles)
        {
            if (roadTile.transform.position == pos)
            {
                Debug.Log("Position already exists!");
                return;
            }
        }

        GameObject roadObject = Instantiate(roadTile, pos, Quaternion.identity);
        roadObject.transform.parent = gameObject.transform;
        roadObject.name = ("RoadTile _" + (_tileManager._roadTiles.Count).ToString());
        _tileManager._roadTiles.Add(roadObject);
        RoadData data = roadObject.GetComponent<RoadData>();
        // Adding the RoadData right after the tile keeps _roadDatas index-aligned with _roadTiles.
        _tileManager._roadDatas.Add(data);

        amountOfTilesSinceDirectionChanged++;
    }

    /// <summary>
    /// The road rectangle is the grid shrunk by roadXOffset cells at each side and roadYOffset
    /// cells at top and bottom. The points are the lower-left corners of its four corner cells:
    /// with bottomLeftCellPos (0,0), width 10, height 6, cellSize 1 and zero offsets, pointA is
    /// (0,0), pointB (9,0), pointC (9,5) and pointD (0,5).
    /// </summary>
    private void CreateRoadCornerPoints()
    {
        bottomLeftRoadPos = new Vector3(bottomLeftCellPos.x + roadXOffset * cellSize, bottomLeftCellPos.y + roadYOffset * cellSize);
        bottomRightRoadPos = new Vector3(bottomRightCellPos.x - roadXOffset * cellSize, bottomRightCellPos.y + roadYOffset * cellSize);
        topRightRoadPos = new Vector3(bottomRightCellPos.x - roadXOffset * cellSize, topRightCellPos.y - roadYOffset * cellSize);

        pointA = new Vector2(bottomLeftRoadPos.x, bottomLeftRoadPos.y);
        pointB = new Vector2(bottomRightRoadPos.x - cellSize, bottomRightRoadPos.y);
        pointC = new Vector2(topRightRoadPos.x - cellSize, topRightRoadPos.y - cellSize);
        pointD = new Vector2(bottomLeftRoadPos.x, topRightRoadPos.y - cellSize);
    }

    private void CreateBorderPositions()
    {
        // create all positions within border
        foreach (Vector3 pos in grid.allPositions)
        {
            // Keeps grid positions inside the road rectangle that also lie on its outer ring of
            // cells.
            if (WithinRoadBounds(pos, bottomLeftRoadPos, bottomRightRoadPos, topRightRoadPos))
            {
                if (OnBorder(pos, bottomLeftRoadPos, topRightRoadPos))
                {
                    borderPositions.Add(pos);
                }
            }
        }

        // create all border corners
        foreach (Vector3 pos in borderPositions)
        {
            Vector2 vector2Pos = new Vector2(pos.x, pos.y);

            if (vector2Pos == pointA || vector2Pos == pointB || vector2Pos == pointC || vector2Pos == pointD)
            {
                if (!borderCornerPositions.Contains(vector2Pos))
                {
                    borderCornerPositions.Add(vector2Pos);
                }
            }
        }
    }

    /// <summary>
    /// Viewport (0,0), (1,0) and (1,1) are the screen's bottom-left, bottom-right and top-right,
    /// projected one unit beyond the near clip plane.
    /// </summary>
    private void GetCamCornerPositions()
    {
        bottomLeftCamPos = cam.ViewportToWorldPoint(new Vector3(0f, 0f, cam.nearClipPlane + 1f));
        bottomRightCamPos = cam.ViewportToWorldPoint(new Vector3(1f, 0f, cam.nearClipPlane + 1f));
        topRightCamPos = cam.ViewportToWorldPoint(new Vector3(1f, 1f, cam.nearClipPlane + 1f));
    }

    private void GetGridCornerPositions()
    {
        // The grid starts at the screen's bottom-left, shifted right by gridXOffset world units,
        // and spans width by height cells.
        bottomLeftCellPos = new Vector3(bottomLeftCamPos.x + gridXOffset, bottomLeftCamPos.y, bottomLeftCamPos.z);
        bottomRightCellPos = new Vector3(bottomLeftCellPos.x + (width * cellSize), bottomLeftCellPos.y, bottomLeftCellPos.z);
        topRightCellPos = new Vector3(bottomRightCellPos.x, bottomLeftCellPos.y + (height * cellSize));
    }

    private Vector3 MostRecentTile()
    {
        Vector3 pos = _tileManager._roadTiles[_tileManager._roadTiles.Count == 0 ? _tileManager._roadTiles.Count : _tileManager._roadTiles.Count - 1].transform.position;
        return pos;
    }

    private Vector3 ThirdMostRecentTile()
    {
        if (_tileManager._roadTiles.Count > 2)
        {
            Vector3 pos = _tileManager._roadTiles[_tileManager._roadTiles.Count - 3].transform.position;
            return pos;
        }
        else
        {
            return MostRecentTile();
        }
    }

    private Vector3 CellToWorldPosition(Vector3 pos)
    {
        grid.GetXY(pos, out int x, out int y);
        Vector3 worldPosition = grid.GetWorldPosition(x, y);

        return worldPosition;
    }

    private enum Direction
    {
        Right,
        Up,
        Left,
        Down,
    }

    /// <summary>
    /// Returns false when the last tile's x lies at least one cell inside both side columns, or its
    /// y at least one cell inside both edge rows. With pointA (0,0), pointB (9,0), pointC (9,9) and
    /// cellSize 1, a tile at (9,0) returns true and one at (5,0) returns false.
    /// </summary>
    private bool AdjacentToCorner()
    {
        if (MostRecentTile().x >= pointA.x + cellSize && MostRecentTile().x <= pointB.x - cellSize)
        {
            return false;
        }
        else if (MostRecentTile().y >= pointA.y + cellSize && MostRecentTile().y <= pointC.y - cellSize)
        {
            return false;
        }

        else
        {
            return true;
        }
    }

    /// <summary>
    /// Left and bottom edges are inclusive and right and top exclusive, so a cell whose lower-left
    /// corner sits on the right or top edge lies outside.
    /// </summary>
    private bool WithinRoadBounds(Vector3 pos, Vector3 bottomLeft, Vector3 bottomRight, Vector3 topRight)
    {
        if (pos.x >= bottomLeft.x && pos.x < bottomRight.x && pos.y >= bottomLeft.y && pos.y < topRight.y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A position is on the border if it lies in the first or last column or row, the last ones
    /// being one cell before topRight; the comparisons are exact float equality.
    /// </summary>
    private bool OnBorder(Vector3 pos, Vector3 bottomLeft, Vector3 topRight)
    {
        if (pos.x == bottomLeft.x || pos.y == bottomLeft.y || pos.x == topRight.x - cellSize || pos.y == topRight.y - cellSize)
        {
            return true;
        }

        return false;
    }

    private bool RandomChance(int chance)
    {
        const int minRange = 0;
        const int maxRange = 100;

        int number = Random.Range(minRange, maxRange);
        chance = Mathf.Abs(chance - maxRange);

        if (number <= chance)
        {
            return true;
        }

        else return false;
    }
}

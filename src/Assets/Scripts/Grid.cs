/*
 * Stores one TGridObject per cell of a width by height grid laid out in world space from
 * originPosition with square cells of side cellSize, and converts between world positions and cell
 * indices. GetXY maps a world point to indices, and the world-position overloads of SetValue and
 * GetValue route through it to the index versions, which ignore writes and return the type's
 * default for cells outside the grid. The constructor also records each cell's corner in
 * allPositions and draws the grid lines for 1000 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class Grid<TGridObject>
{
    private int width;
    private int height;
    private float cellSize;
    private Vector3 originPosition;
    private TGridObject[,] gridArray;
    private TextMesh[,] debugTextArray;
    /// <summary>
    /// Filled with x in the outer loop and y in the inner loop, so cell (x, y) sits at index x *
    /// height + y.
    /// </summary>
    public List<Vector3> allPositions;

    public Grid(int width, int height, float cellSize, Vector3 originPosition) {

        allPositions = new List<Vector3>();
        this.width = width;
        this.height = height;
        this.cellSize = cellSize;
        this.originPosition = originPosition;

        gridArray = new TGridObject[width, height];
        debugTextArray = new TextMesh[width, height];

        for (int x = 0; x < gridArray.GetLength(0); x++) {
            for (int y = 0; y < gridArray.GetLength(1); y++) {

                // fill the list with all the possible positions
                allPositions.Add(GetWorldPosition(x, y));
                
                // Each cell draws only its left and bottom edges; the top row and right column are
                // closed off after the loop.
                Debug.DrawLine(GetWorldPosition(x, y), GetWorldPosition(x, y + 1), Color.white, 1000);
                Debug.DrawLine(GetWorldPosition(x, y), GetWorldPosition(x + 1, y), Color.white, 1000);
            }
        }
        Debug.DrawLine(GetWorldPosition(0, height), GetWorldPosition(width, height), Color.white, 1000);
        Debug.DrawLine(GetWorldPosition(width, 0), GetWorldPosition(width, height), Color.white, 1000);
    }
    
    public Vector3 GetWorldPosition(int x, int y) {
        // Gives the bottom-left corner of a cell, not its centre; e.g. cellSize 2 and origin (1,
        // 0, 0) put cell (3, 1) at (7, 2, 0). It does no bounds check, so x = width reaches the
        // far edge.
        return new Vector3(x, y) * cellSize + originPosition;
    }

    public void GetXY(Vector3 worldPosition, out int x, out int y) {
        // FloorToInt rounds toward negative infinity, so with cellSize 2 and origin 0 a point at x
        // 5.9 gives 2 and one at -0.5 gives -1, which the bounds checks then reject.
        x = Mathf.FloorToInt((worldPosition - originPosition).x / cellSize);
        y = Mathf.FloorToInt((worldPosition - originPosition).y / cellSize);
    }

    public void SetValue(int x, int y, TGridObject value) {
        if (x >= 0 && y >= 0 && x < width && y < height) {
            gridArray[x, y] = value;
        }
    }

    public void SetValue(Vector3 worldPosition, TGridObject value)
    {
        GetXY(worldPosition, out int x, out int y);
        SetValue(x, y, value);
    }

    public TGridObject GetValue(int x, int y) {
        if (x >= 0 && y >= 0 && x < width && y < height) {
            return gridArray[x, y];
        } else {
            // An out-of-range read looks the same as a cell that holds the default value (null,
            // false or 0).
            return default(TGridObject);
        }
    }

    public TGridObject GetValue(Vector3 worldPosition) {
        GetXY(worldPosition, out int x, out int y);
        return GetValue(x, y);
    }
}

/*
 * On each left mouse press, moves this object to the bottom-left corner of the GenerateRoad grid
 * cell that holds its current position.
 */
using UnityEngine;

public class SnapToGrid : MonoBehaviour
{
    private GenerateRoad _generateRoad;

    private Grid<bool> grid;
    private bool snapped;

    // Start is called before the first frame update
    void Start()
    {
        _generateRoad = FindObjectOfType<GenerateRoad>();
        // Read once in Start, so GenerateRoad must have built its grid by then.
        grid = _generateRoad.grid;
    }

    // Update is called once per frame
    void Update()
    {
        SnapToNearestCell();
    }

    public void SnapToNearestCell()
    {
        if (Input.GetMouseButtonDown(0))
        {
            transform.position = CellToWorldPosition();
        }
    }

    private Vector3 CellToWorldPosition()
    {
        // Uses the object's own position, not the mouse's.
        grid.GetXY(transform.position, out int x, out int y);
        Vector3 worldPosition = grid.GetWorldPosition(x, y);

        return worldPosition;
    }
}

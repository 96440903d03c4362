/*
 * Maps world positions to a uniform grid anchored at this object's position, with square cells of
 * RoomManager.cellSize. The enabled instance is exposed through the static Instance, and the last
 * one enabled replaces any earlier one.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// Read once when the component is created, so later changes to RoomManager.cellSize are not
    /// picked up here.
    /// </summary>
    private float m_cellSize = RoomManager.cellSize;
    private static Grid _instance;
    
    public static Grid Instance => _instance;

    [SerializeField] private Vector3 m_size;

    public Vector3 GridOrigin => transform.position;

    private void OnEnable()
    {
        _instance = this;
    }
    
    /// <summary>
    /// With origin 0 and cell size 1, x = 1.3 becomes 0.8, ceils to 1, then gains half a cell to
    /// give 1.5, the centre of cell 1. The result keeps the grid's own z.
    /// </summary>
    public Vector3 GetCellCenterPosition(Vector3 objectPosition)
    {
        var x = objectPosition.x - transform.position.x - m_cellSize / 2f;
        var y = objectPosition.y - transform.position.y - m_cellSize / 2f;

        var newPos = Vector3.zero;
        newPos.x = Mathf.Ceil(x / m_cellSize) * m_cellSize;
        newPos.y = Mathf.Ceil(y / m_cellSize) * m_cellSize;
        
        newPos.x += m_cellSize / 2f;
        newPos.y += m_cellSize / 2f;

        return transform.position + newPos;
    }
    
    /// <summary>
    /// Same rounding as GetCellCenterPosition without the half-cell shift, giving the cell's lower
    /// corner: x = 1.3 gives 1.
    /// </summary>
    public Vector3 GetCellPosition(Vector3 objectPosition)
    {
        var x = objectPosition.x - transform.position.x - m_cellSize / 2f;
        var y = objectPosition.y - transform.position.y - m_cellSize / 2f;

        var newPos = Vector3.zero;
        newPos.x = Mathf.Ceil(x / m_cellSize) * m_cellSize;
        newPos.y = Mathf.Ceil(y / m_cellSize) * m_cellSize;
        
        return transform.position + newPos;
    }

    /// <summary>
    /// Floors the offset from the origin, so a point just left of or below the origin gets index
    /// -1.
    /// </summary>
    public Vector2Int GetIndexCellByPosition(Vector3 objectPosition)
    {
        float x = objectPosition.x;
        float y = objectPosition.y;

        x = objectPosition.x - transform.position.x;
        y = objectPosition.y - transform.position.y;

        x = Mathf.FloorToInt(x / m_cellSize);
        y = Mathf.FloorToInt(y / m_cellSize);
        
        return new Vector2Int((int)x, (int)y);
    }
    
    public Vector3 GetPositionCellByIndex(int indexX, int indexY)
    {
        var pos = Vector3.zero;
        pos.x = indexX * m_cellSize + transform.position.x;
        pos.y = indexY * m_cellSize + transform.position.y;

        return pos;
    }

    public Vector2Int GetIndexCellByPosition(int x, int y, int z = 0)
    {
        return GetIndexCellByPosition(new Vector3(x, y, z));
    }
}

/*
 * Tracks which Room occupies each grid cell, with one x-by-y layer per survival way, in a static
 * nested list that Start builds with all cells empty. Rooms come from the pool through CreateRoom,
 * which records the room in every cell it covers and then initialises it from its room data.
 * Debris rooms skip that step so that their own setup runs first. Grid bounds and cell size are
 * static, and a single instance holds the sprite lists for scraps and debris.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Com.Diluvian.ResourceHandling;

public class RoomManager : MonoBehaviour
{
    /// <summary>
    /// Indexed as [survival way][x][y], and Start must run before AddRoom or the getters are used.
    /// </summary>
    private static List<List<List<Room>>> m_emplacement = new List<List<List<Room>>>();

    private static float UNITY_UNIT = 100;
    private static float CELL_PIXEL = 500;
    /// <summary>
    /// 500 / 100 gives a cell of 5 units, so halfCellSize is 2.5.
    /// </summary>
    public static float cellSize = CELL_PIXEL / UNITY_UNIT;
    public static float halfCellSize = cellSize / 2;

    /// <summary>
    /// Bounds for the IsInsideGrid checks: x in 0..8 and y in 0..4.
    /// </summary>
    public static Vector2 gridSize = new Vector2(9, 5);

    [SerializeField] private int m_sizeX;
    [SerializeField] private int m_sizeY;
    [SerializeField] private List<Sprite> m_scrapsVisuals;
    [SerializeField] private List<Wrapper_DebrisSprites> m_debrisVisuals;

    [Header("RayCast")]
    public static float rayCastLengthVertical = 3;
    public static LayerMask layerMaskInteractable = 10;

    public static RoomManager m_instance;

    /// <summary>
    /// True for null or for a room whose type derives from EmptyRoom. IsSubclassOf is false for the
    /// type EmptyRoom itself.
    /// </summary>
    public static bool CheckRoomNullOrEmpty(Room roomCatched) => roomCatched == null || (roomCatched != null && roomCatched.GetType().IsSubclassOf(typeof(EmptyRoom)));
    public static bool CheckRoomNull(Room roomCatched) => roomCatched == null;

    public static bool IsInsideGridX(int value) => value >= 0 && value < gridSize.x;
    public static bool IsInsideGridY(int value) => value >= 0 && value < gridSize.y;

    public static bool IsInsideGrid(Vector2Int value) => IsInsideGridX(value.x) && IsInsideGridY(value.y);
    public static bool IsInsideGrid(int valueX, int valueY) => IsInsideGridX(valueX) && IsInsideGridY(valueY);


    public static Room CreateRoom(E_RoomType roomType, Vector3 position, bool executeInitRoom = true)
    {
        GameObject go = PoolManager.Instance.ReuseObject(GlobalDatasManager.GetRoomPoolObjectType(roomType), position);
        SO_RoomDatas roomDatas = GlobalDatasManager.GetRoomDatas(roomType);
        Room instanceRoom = go.GetComponent<Room>();

        // Without InitRoom the pooled object still has its last size: the caller's InitRoom fills the cells.
        if (executeInitRoom)
        {
            // A room is stored in every cell it covers, counting from its anchor cell. For
            // example, a 2 by 1 room whose position maps to cell (3, 2) fills (3, 2) and (4, 2).
            for (int roomX = 0; roomX < instanceRoom.RoomSizeUnit.x; roomX++)
            {
                for (int roomY = 0; roomY < instanceRoom.RoomSizeUnit.y; roomY++)
                {
                    Vector2Int indexCell = Grid.Instance.GetIndexCellByPosition(instanceRoom.transform.position);
                    // The layer is the survival way from the room data, cast to its numeric index.
                    AddRoom((int)roomDatas.GetSurvivalWay(), indexCell.x + roomX, indexCell.y + roomY, instanceRoom);
                }
            }
        }

        if (executeInitRoom)
            instanceRoom.InitRoom(roomDatas);

        return go.GetComponent<Room>();
    }
    /// <summary>
    /// InitDebrisRoom runs before InitRoom so the room data sees the previous size and resource,
    /// and InitRoom fills the grid cells with that size.
    /// </summary>
    public static void CreateDebrisRoom(E_RoomType roomType, Vector3 position, Vector2Int previousRoomSize, I_ResourceHandler resourceToCollect)
    {
        DebrisRoom debrisRoom = CreateRoom(roomType, position, false) as DebrisRoom;
        SO_RoomDatas debrisRoomDatas = GlobalDatasManager.GetRoomDatas(roomType);

        debrisRoom.InitDebrisRoom(previousRoomSize, resourceToCollect);
        debrisRoom.InitRoom(debrisRoomDatas);
    }

    /// <summary>
    /// Overwrites whatever room the cell already held.
    /// </summary>
    public static void AddRoom(int survivalWayIndex, int x, int y, Room room) => m_emplacement[survivalWayIndex][x][y] = room;
    public static void AddRoom(int survivalWayIndex, Vector2Int indexPosition, Room room) => AddRoom(survivalWayIndex, indexPosition.x, indexPosition.y, room);

    public static void LogROOMPlaced()
    {
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 6; y++)
            {
                if (m_emplacement[(int)E_SurvivalWayType.Village][x][y] != null)
                {
                    Debug.LogWarning("Room : " + m_emplacement[(int)E_SurvivalWayType.Village][x][y].gameObject.name + "______x : " + x + "    y : " + y);
                }
            }
        }
    }
    public static Room GetEmplacementFilled(int survivalWayIndex, int x, int y)
    {
        if (x < 0 || x > gridSize.x || y < 0 || y > gridSize.y)
            return null;

        return m_emplacement[survivalWayIndex][x][y];
    }
    public static List<Sprite> GetScrapsList() => m_instance.m_scrapsVisuals;
    /// <summary>
    /// sizeX 1 picks from the first debris list. Random.Range with ints excludes the upper bound,
    /// so any sprite in that list can be chosen.
    /// </summary>
    public static Sprite GetRandomDebris(int sizeX) => m_instance.m_debrisVisuals[sizeX - 1].debris[UnityEngine.Random.Range(0, m_instance.m_debrisVisuals[sizeX - 1].debris.Count)];
    public static Room GetEmplacementFilled(int survivalWayIndex, Vector2Int gridIndexPosition) => GetEmplacementFilled(survivalWayIndex, gridIndexPosition.x, gridIndexPosition.y);
    public static void CleanEmplacementFilled(int survivalWayIndex, int x, int y)
    {
        if (x < 0 || x > gridSize.x || y < 0 || y > gridSize.y)
            return;

        // Clears only the given cell, so a larger room must be cleared cell by cell.
        m_emplacement[survivalWayIndex][x][y] = null;
    }

    private void Awake()
    {
        // A second instance destroys its GameObject and keeps the first one as m_instance.
        if (m_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        m_instance = this;
    }
    private void OnDestroy()
    {
        if (this == m_instance)
            m_instance = null;
    }
    private void Start()
    {
        m_emplacement.Clear();
        // Builds one layer per value of E_SurvivalWayType, each m_sizeX by m_sizeY; a 9 by 5 size
        // gives 45 null cells per layer.
        for (int z = 0; z < Enum.GetValues(typeof(E_SurvivalWayType)).Length; z++)
        {
            m_emplacement.Add(new List<List<Room>>());
            for (int x = 0; x < m_sizeX; x++)
            {
                m_emplacement[z].Add(new List<Room>());
                for (int y = 0; y < m_sizeY; y++)
                {
                    m_emplacement[z][x].Add(null);
                }
            }
        }
    }
    private void Update()
    {
        // Space dumps the rooms placed in the Village layer to the console.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            LogROOMPlaced();
        }
    }
}

using System;
using Com.Diluvian.Rooms;
using UnityEngine;

/// <summary>
/// Scene singleton running a construction choice: a launch keeps the room and the callback
/// pending, puts the pointer in construction mode and asks the rooms to show their anchors or
/// buttons; the click on one of them ends it and hands the room to the callback.
/// </summary>
public class ConstructionManager : MonoBehaviour
{
    [Serializable]
    private struct SurvivalWayLogo
    {
        public E_SurvivalWayType survivalWay;
        public Sprite logo;
    }

    #region Events
    public static event Action OnClickButtonRoomAction;
    public static event Action OnCancelConstruction;
    public static event Action<E_SurvivalWayType, Vector2Int, bool> OnManageDisplayAnchorRoom;
    public static event Action<E_RoomType> OnManageDisplayButtonUpgradeRoom;
    public static event Action<E_RoomType> OnManageDisplayButtonRepairRoom;
    public static event Action<E_RoomType> OnManageDisplayButtonWorkRoom;
    #endregion

    #region Fields
    private static ConstructionManager _instance = null;

    [SerializeField] private SurvivalWayLogo[] m_survivalWayLogos = null;
    [Tooltip("The build UI's button, showing the room of the pending construction")]
    [SerializeField] private BuildButton m_buildButton = null;

    private I_RoomHandler m_pendingRoom;
    private Action<Room> m_pendingCallback;
    #endregion

    public static Sprite GetLogoSurvivalWay(E_SurvivalWayType survivalWay) => Array.Find(_instance.m_survivalWayLogos, logo => logo.survivalWay == survivalWay).logo;

    #region Launches
    /// <summary>
    /// Anchors show for the room's survival way and the size of that room type's pooled prefab.
    /// </summary>
    public static void LaunchBuildArea(I_RoomHandler room, Action<Room> callback)
    {
        Launch(room, callback);
        Vector2Int size = PoolManager.Instance.Data[GlobalDatasManager.GetRoomPoolObjectType(room.GetRoomType())].GetComponent<Room>().RoomSizeUnit;
        OnManageDisplayAnchorRoom?.Invoke(room.GetSurvivalWay(), size, true);
    }

    public static void LaunchUpgradeArea(I_RoomHandler room, Action<Room> callback)
    {
        Launch(room, callback);
        OnManageDisplayButtonUpgradeRoom?.Invoke(room.GetRoomType());
    }

    public static void LaunchRepairArea(I_RoomHandler room, Action<Room> callback)
    {
        Launch(room, callback);
        OnManageDisplayButtonRepairRoom?.Invoke(room.GetRoomType());
    }

    public static void LaunchWorkArea(I_RoomHandler room, Action<Room> callback)
    {
        Launch(room, callback);
        OnManageDisplayButtonWorkRoom?.Invoke(room.GetRoomType());
    }

    private static void Launch(I_RoomHandler room, Action<Room> callback)
    {
        _instance.m_pendingRoom = room;
        _instance.m_pendingCallback = callback;
        _instance.m_buildButton.RoomData = room;
        PlayerController.Instance.LaunchBuildController();
    }
    #endregion

    #region Choices
    /// <summary>
    /// An anchor was clicked: the pending room type is created at its cell.
    /// </summary>
    public static void AddRoom(Vector3 position) => EndConstruction(RoomManager.CreateRoom(_instance.m_pendingRoom.GetRoomType(), position));

    public static void UpgradeRoom(Room room)
    {
        room.InitUpgrade();
        EndConstruction(room);
    }

    public static void RepairRoom(Room room)
    {
        room.InitRepair();
        EndConstruction(room);
    }

    public static void WorkRoom(Room room) => EndConstruction(room);

    /// <summary>
    /// Markers go back to the pool and the pointer to normal mode before the callback runs.
    /// </summary>
    private static void EndConstruction(Room room)
    {
        Action<Room> callback = _instance.m_pendingCallback;
        _instance.m_pendingRoom = null;
        _instance.m_pendingCallback = null;
        OnClickButtonRoomAction?.Invoke();
        PlayerController.Instance.LaunchClassicController();
        callback?.Invoke(room);
    }

    private void CancelConstruction()
    {
        m_pendingRoom = null;
        m_pendingCallback = null;
        OnCancelConstruction?.Invoke();
        PlayerController.Instance.LaunchClassicController();
    }
    #endregion

    #region Unity Base Methods
    private void Awake()
    {
        if (_instance)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    private void Update()
    {
        if (m_pendingCallback != null && Input.GetKeyDown(KeyCode.Escape))
        {
            CancelConstruction();
        }
    }

    private void OnDestroy()
    {
        if (this == _instance)
        {
            _instance = null;
        }
    }
    #endregion
}

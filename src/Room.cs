/*
 * Runs a placed building on the room grid through building, upgrading, repairing and completed
 * states, then back to the pool when destroyed. InitRoom registers the room's cells in RoomManager
 * and stores Build in m_roomAction. Each call of that action, from ExecuteRoomAction or from day
 * ends when m_AutoBuild is set, advances m_actionIndex toward a threshold from the I_RoomHandler
 * data. At the threshold a Complete method sets Completed and clears the action. Hits lower life
 * points, and DestroyRoom frees the cells. While enabled, the room answers ConstructionManager
 * broadcasts by spawning pooled buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.Common.GUI.DragAndDrop;
using Com.Diluvian.DayCycleHandling;
using Com.Diluvian.GlobalDatas;
using Com.Diluvian.Rooms;
using UnityEngine;

public class Room : Interactable
{
    /// <summary>
    /// Static and shared by all rooms: true announces the room as hovered, false clears the hover.
    /// </summary>
    public static event Action<Room, bool> OnHoverRoom;

    /// <summary>
    /// Every enabled room subscribes its RecomputeRoomComponent in OnEnable. One room invoking this
    /// therefore makes all enabled rooms rebuild their roofs, fences and poles.
    /// </summary>
    public static event Action OnRecomputeRoomComponent;

    public static event Action<Room> OnRoomCreated;

    public event Action OnBuildingComplete;
    public event Action OnContructionAction;
    public event Action<bool> OnDisplayDebris;
    public event Action OnDestroyRoom;

    [SerializeField]
    private E_RoomActivity _activity;

    public E_RoomActivity Activity     {        get { return _activity; }    }

    [SerializeField]
    [TooltipAttribute("Room Size in Room Unit Between 3 & 1")]
    [HideInInspector]
    public Vector2Int m_roomSizeUnit = Vector2Int.one;

    [SerializeField]
    [HideInInspector]
    public List<Vector2> m_indexesAnchorPoint = new List<Vector2>();
    public bool m_roofIsActive = true;
    public bool m_canBeHit = true;

    [SerializeField]
    private bool m_AutoBuild = true;

    private I_RoomHandler _currentData;

    public I_RoomHandler CurrentData     {        get { return _currentData; }    }

    private E_SurvivalWayType _survivalWay;

    public E_SurvivalWayType SurvivalWay     {        get { return _survivalWay; }    }

    private E_RoomState _currentState;

    public E_RoomState CurrentState     {        get { return _currentState; }    }

    /// <summary>
    /// When a room is stored here, OnHover sends no hover event for it, and other rooms' OnExit
    /// announce it again instead of clearing the hover.
    /// </summary>
    private static Room m_LockedRoom;
    private bool m_IsLocked;

    [Header("Component")]
    [SerializeField]
    protected BoxCollider2D m_boxCollider2D;

    [Header("Facade")]
    [SerializeField]
    private GameObject m_inside;
    [SerializeField]
    private GameObject m_outside;
    [SerializeField]
    private GameObject m_walls;

    [Header("Room Components")]
    [SerializeField]
    private Room_Roofs m_roomRoofs;
    [SerializeField]
    private Room_Bridges m_roomBridges;  
    [SerializeField]
    private Room_Fences m_roomFences;  
    [SerializeField]
    private Room_Scraps m_roomScraps;  
    [SerializeField]
    private Room_Poles m_roomPoles;

    [SerializeField]
    private List<GameObject> m_buildStep;
    private int m_actionIndex;
    /// <summary>
    /// Counts the completing call too. With a build time of 3 and an index of 1, two calls raise
    /// the index to 3 and a third completes, so 3 - 1 + 1 = 3.
    /// </summary>
    public int BuildStepLeft => _currentData.GetTimeToBuildDebug() - m_actionIndex + 1;

    [SerializeField]
    [HideInInspector]
    private Vector3 m_centerPosition;

    public Room_Roofs RoomRoofs { get => m_roomRoofs; }
    public Room_Bridges RoomBridges { get => m_roomBridges; }
    public Room_Fences RoomFences { get => m_roomFences; }
    public Room_Scraps RoomScraps { get => m_roomScraps; }
    public Room_Poles RoomPoles { get => m_roomPoles; }
    public Vector3 CenterPosition { get => m_centerPosition; }

    protected Vector2Int m_gridIndex;
    public Vector2Int GridIndex { get => m_gridIndex; }

    public Vector2Int RoomSizeUnit { get => m_roomSizeUnit; }

    /// <summary>
    /// Filled in Awake from the components on this GameObject; GetRoomComponent searches it.
    /// </summary>
    [SerializeField]
    [HideInInspector]
    public I_RoomComponent[] m_RoomComponents;

    #region Builder and Constructor
    private bool _hasFinishBuild = false;
    public bool HasFinishBuild => _hasFinishBuild;
    #endregion Builder OR Constructor

    [Header("Upgrades")]
    [SerializeField]
    public List<GameObject> m_upgradeLevels;
    /// <summary>
    /// Selects the per-level data and which m_upgradeLevels object is shown. InitUpgrade raises it
    /// before the upgrade runs, and DestroyRoom resets it to 0.
    /// </summary>
    private int m_currentUpgradeIndex = 0;
    public int CurrentUpgradeIndex { get => m_currentUpgradeIndex; }
    private int _lifePoints = 0;
    public int LifePoints { get => _lifePoints; }
    public int MaxLifePoint
    {
        get
        {
            return CurrentData.GetUpgrade_MaxLifePoint(m_currentUpgradeIndex);
        }
    }

    /// <summary>
    /// Compares with the maximum for the current upgrade index, so raising the index can make a
    /// full room not full if that maximum grows.
    /// </summary>
    public bool IsFullLife => _lifePoints == CurrentData.GetUpgrade_MaxLifePoint(m_currentUpgradeIndex);

    /// <summary>
    /// Holds the pending step (Build, Upgrade or Repair), or null once a state completes.
    /// ExecuteRoomAction invokes it and does nothing when it is null.
    /// </summary>
    public Action m_roomAction;

    public override void OnDoubleClick()
    {
        base.OnDoubleClick();
        GameManager.Instance.MainCamera.SetModeTransition(m_centerPosition);
    }

    public override void OnHover()
    {
        base.OnHover();
        if (this != m_LockedRoom)
        {
            OnHoverRoom?.Invoke(this, true);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        // A locked room keeps its hover state. Leaving an unlocked room announces the locked room
        // again if there is one; otherwise it clears the hover for this room.
        if (!m_IsLocked)
        {
            if (m_LockedRoom)
            {
                OnHoverRoom?.Invoke(m_LockedRoom, true);
            }
            else
            {
                OnHoverRoom?.Invoke(this, false);
            }
        }
    }

    protected virtual void Awake()
    {
        m_RoomComponents = GetComponents<I_RoomComponent>();
    }

    private void OnEnable()
    {
        // Offsets the origin by half the width and the full height in cells, plus half a cell
        // upward. The width is divided as a float, so with a cell size of 1 and a half cell of
        // 0.5, a 3 by 1 room gives (1.5, 1.5, 0). InitRoom later replaces this with half the
        // collider size.
        m_centerPosition = transform.position + Vector3.right * (float)m_roomSizeUnit.x / 2 * RoomManager.cellSize + Vector3.up * m_roomSizeUnit.y * RoomManager.cellSize + Vector3.up * RoomManager.halfCellSize;
        // These subscriptions last only while the room is enabled. OnDisable removes the same
        // handlers, so a pooled, disabled room ignores the broadcasts.
        ConstructionManager.OnManageDisplayAnchorRoom += ManageDisplayAnchorRoom;
        ConstructionManager.OnManageDisplayButtonUpgradeRoom += ManageDisplayButtonUpgradeRoom;
        ConstructionManager.OnManageDisplayButtonRepairRoom += ManageDisplayButtonRepairRoom;
        ConstructionManager.OnManageDisplayButtonWorkRoom += ManageDisplayButtonWorkRoom;
        OnRecomputeRoomComponent += RecomputeRoomComponent;
    }

    private void OnDisable()
    {
        Debug.Log("OnDisbale");
        ConstructionManager.OnManageDisplayAnchorRoom -= ManageDisplayAnchorRoom;
        ConstructionManager.OnManageDisplayButtonUpgradeRoom -= ManageDisplayButtonUpgradeRoom;
        ConstructionManager.OnManageDisplayButtonRepairRoom -= ManageDisplayButtonRepairRoom;
        ConstructionManager.OnManageDisplayButtonWorkRoom -= ManageDisplayButtonWorkRoom;
        OnRecomputeRoomComponent -= RecomputeRoomComponent;
    }


    public virtual void InitRoom(I_RoomHandler roomData)
    {
        // Data is stored first because the survival way, the grid registration and later build
        // steps all read it.
        _currentData = roomData;
        _survivalWay = _currentData.GetSurvivalWay();
        OnRoomCreated?.Invoke(this);
        m_centerPosition = transform.position + (Vector3)GetComponent<BoxCollider2D>().size / 2;
        m_gridIndex = Grid.Instance.GetIndexCellByPosition(transform.position);
        for (int x = 0; x < m_roomSizeUnit.x; x++)
        {
            for (int y = 0; y < m_roomSizeUnit.y; y++)
            {
                // Registers every footprint cell from the origin cell: a 2 by 1 room at cell (4,
                // 0) fills (4, 0) and (5, 0).
                RoomManager.AddRoom((int)roomData.GetSurvivalWay(), m_gridIndex.x + x, m_gridIndex.y + y, this);
            }
        }
        m_actionIndex = 0;
        if (m_AutoBuild)
        {
            // Each day end advances building by one step; CompleteBuilding or DestroyRoom
            // unsubscribes, so do not change m_AutoBuild between init and completion.
            DayCycle.OnDayEnd += AutoBuild;
        }
        // Facade, roof and walls stay hidden while building; CompleteBuilding shows them.
        m_inside.SetActive(false);
        m_outside.SetActive(false);
        if (m_roomRoofs)
            m_roomRoofs.gameObject.SetActive(false);
        _hasFinishBuild = false;
        m_walls.SetActive(false);
        // Recomputes this room's parts once more after the next physics step, in addition to the
        // immediate broadcast below.
        StartCoroutine(RecomputeAfterPhysicsStep());
        OnRecomputeRoomComponent?.Invoke();
        // InitBuild stores Build as the action. The immediate ExecuteRoomAction then runs the
        // first step, showing m_buildStep[0] and moving the index to 1.
        InitBuild();
        ExecuteRoomAction();
    }

    private void RecomputeRoomComponent()
    {
        if (m_roomRoofs)
            m_roomRoofs.ComputeRoof();
        if (m_roomFences)
            m_roomFences.ComputeFence();
        if (m_roomPoles)
            m_roomPoles.DisplayPole();
    }

    IEnumerator RecomputeAfterPhysicsStep()
    {
        yield return new WaitForFixedUpdate();
        RecomputeRoomComponent();
    }

    public void ExecuteRoomAction()
    {
        Debug.Log(m_roomAction);
        m_roomAction?.Invoke();
    }

    /// <summary>
    /// Calls Build directly on each day end, whatever m_roomAction holds.
    /// </summary>
    private void AutoBuild()
    {
        Build();
    }

    private void InitBuild()
    {
        Debug.LogWarning("InitBuild");
        _currentState = E_RoomState.Building;
        m_actionIndex = 0;
        m_roomAction = Build;
    }

    /// <summary>
    /// Each call hides all step objects, then either completes (index at or past the build time) or
    /// shows the step at the index and increments it. With a build time of 2 and three step
    /// objects: index 0 shows step 0, index 1 shows step 1, and index 2 completes. When the index
    /// passes the step list but not the build time, nothing is hidden or shown, so the last step
    /// object stays visible.
    /// </summary>
    private void Build()
    {
        OnContructionAction?.Invoke();

        if (m_actionIndex < m_buildStep.Count)
        {
            for (int i = 0; i < m_buildStep.Count; i++)
            {
                m_buildStep[i].SetActive(false);
            }
        }
        if (m_actionIndex >= CurrentData.GetTimeToBuildDebug())
        {
            CompleteBuilding();
            for (int i = 0; i < m_buildStep.Count; i++)
            {
                m_buildStep[i].SetActive(false);
            }
            return;
        }

        if (m_actionIndex < m_buildStep.Count)
        {
            m_buildStep[m_actionIndex].SetActive(true);
        }
        m_actionIndex++;
    }

    /// <summary>
    /// Sets Completed, clears the action and drops the day-end subscription before showing the
    /// facade, so no later day end runs Build.
    /// </summary>
    private void CompleteBuilding()
    {
        _currentState = E_RoomState.Completed;
        _hasFinishBuild = true;
        m_roomAction = null;

        if (m_AutoBuild)
        {
            DayCycle.OnDayEnd -= AutoBuild;
        }
        m_inside.SetActive(true);
        m_outside.SetActive(true);
        m_walls.SetActive(true);
        if (m_roomRoofs)
            m_roomRoofs.gameObject.SetActive(true);
        if (m_roomScraps)
        {
            m_roomScraps.GenerateScraps();
            m_roomScraps.ComputeScrap();
        }
        if (m_roomBridges)
        {
            m_roomBridges.ComputeBridge();
        }
        // Broadcasts so neighbouring rooms recompute against the finished room. Life is filled
        // only after OnBuildingComplete, so its listeners still read the old value.
        OnRecomputeRoomComponent?.Invoke();
        OnBuildingComplete?.Invoke();
        _lifePoints = CurrentData.GetUpgrade_MaxLifePoint(m_currentUpgradeIndex);
    }

    public void InitUpgrade()
    {
        Debug.LogWarning("InitUpgrade");
        _currentState = E_RoomState.Upgrading;
        // Raised first, so Upgrade reads the time of the new level and CompleteUpgrade shows that
        // level's object.
        m_currentUpgradeIndex++;
        m_actionIndex = 0;
        m_roomAction = Upgrade;
    }

    /// <summary>
    /// Increments before checking. With an upgrade time of 2, the first call moves the index to 1
    /// and the second reaches 2 and completes; a time of 0 or 1 completes on the first call.
    /// </summary>
    private void Upgrade()
    {
        Debug.Log("UpgradeRoom");
        OnContructionAction?.Invoke();
        m_actionIndex++;
        if (m_actionIndex >= CurrentData.GetUpgrade_TimeToBuild(m_currentUpgradeIndex))
        {
            CompleteUpgrade();
        }
    }

    private void CompleteUpgrade()
    {
        Debug.LogWarning("Complete Upgrade");
        _currentState = E_RoomState.Completed;

        for (int i = 0; i < m_upgradeLevels.Count; i++)
        {
            m_upgradeLevels[i].SetActive(false);
        }
        // Shows only the object for the current level; an index past the list leaves all of them
        // hidden.
        if (m_currentUpgradeIndex < m_upgradeLevels.Count)
        {
            m_upgradeLevels[m_currentUpgradeIndex].SetActive(true);
        }
        // Adds one life point, clamped to the new maximum, rather than refilling: 3 of 5 becomes
        // 4.
        _lifePoints = UnityEngine.Mathf.Clamp(_lifePoints + 1, 0, CurrentData.GetUpgrade_MaxLifePoint(m_currentUpgradeIndex));
        m_roomAction = null;
    }

    public void InitRepair()
    {
        Debug.LogWarning("InitRepair");
        _currentState = E_RoomState.Repairing;
        m_actionIndex = 0;
        m_roomAction = Repair;
    }

    private void Repair()
    {
        Debug.Log("RepairRoom");
        OnContructionAction?.Invoke();
        m_actionIndex++;
        // Counts like Upgrade: the index is raised before it is compared with the repair time.
        if (m_actionIndex >= CurrentData.GetRepair_TimeToRepair())
        {
            CompleteRepair();
        }
    }

    private void CompleteRepair()
    {
        Debug.Log("CompleteRepairRoom");
        _currentState = E_RoomState.Completed;
        // Each finished repair restores a single life point, capped at the current maximum.
        _lifePoints = UnityEngine.Mathf.Clamp(_lifePoints + 1, 0, CurrentData.GetUpgrade_MaxLifePoint(m_currentUpgradeIndex));
        m_roomAction = null;
    }

    [ContextMenu("Hit")]
    public void HitRoom()
    {
        if (!m_canBeHit)
            return;
        Debug.Log("Room has Been Hitted, Ouch !");
        // Clamped between 0 and the maximum. A room still building holds 0 or 1 life point, so its
        // first hit destroys it.
        _lifePoints = UnityEngine.Mathf.Clamp(_lifePoints - 1, 0, CurrentData.GetUpgrade_MaxLifePoint(m_currentUpgradeIndex));
        if (_lifePoints <= 0)
        {
            DestroyRoom();
        }
    }

    public void DestroyRoom(bool isDebrisRoom = false)
    {
        Debug.LogWarning("Room has Been Destroyed, The Room has Been Pooled too");
        // Frees every footprint cell, recomputing the origin cell from the current position.
        for (int x = 0; x < m_roomSizeUnit.x; x++)
        {
            for (int y = 0; y < m_roomSizeUnit.y; y++)
            {
                Vector2Int index = Grid.Instance.GetIndexCellByPosition(transform.position);
                RoomManager.CleanEmplacementFilled((int)_currentData.GetSurvivalWay(), index.x + x, index.y + y);
            }
        }
        // Debris is created only for finished rooms, and never when the room being destroyed is
        // itself debris.
        if (_hasFinishBuild && !isDebrisRoom)
        {
            RoomManager.CreateDebrisRoom(E_RoomType.Debris, transform.position, m_roomSizeUnit, CurrentData.GetDebris_DebrisType());
        }
        // Removing a handler that was never added leaves the event unchanged, so this runs
        // whatever m_AutoBuild is.
        DayCycle.OnDayEnd -= AutoBuild;
        // Cleared only after the cell and debris lookups above have read it. The resets that
        // follow prepare the object for reuse from the pool.
        _currentData = null;

        _lifePoints = 1;
        m_currentUpgradeIndex = 0;

        _hasFinishBuild = false;
        _currentState = E_RoomState.None;
        _survivalWay = E_SurvivalWayType.None;
        m_actionIndex = 0;
        m_gridIndex = Vector2Int.zero;
        m_roofIsActive = true;

        // Neighbours recompute before the object is disposed back to the pool.
        OnRecomputeRoomComponent?.Invoke();
        OnDestroyRoom?.Invoke();
        GetComponent<PoolObject>().DisposeObject();
    }

    private void ManageDisplayAnchorRoom(E_SurvivalWayType survivalWay, Vector2Int roomSizeUnit, bool activationValue)
    {
        // Only completed rooms of the broadcast survival way react, and only when buttons are
        // being switched on.
        if (SurvivalWay != survivalWay || _currentState != E_RoomState.Completed || activationValue == false)
            return;
        for (int i = 0; i < m_indexesAnchorPoint.Count; i++)
        {
            // Zero offsets are skipped; every other offset names a candidate origin cell relative
            // to this room's own cell.
            if (m_indexesAnchorPoint[i] != Vector2.zero)
            {
                bool cellsAreFree = true;
                bool canBuildDown = false;
                Vector2 anchorPointPosition = Grid.Instance.GetIndexCellByPosition(transform.position) + m_indexesAnchorPoint[i];
                for (int x = 0; x < roomSizeUnit.x; x++)
                {
                    for (int y = 0; y < roomSizeUnit.y; y++)
                    {
                        Vector2Int roomIndex = new Vector2Int((int)anchorPointPosition.x + x, (int)anchorPointPosition.y + y);
                        // The candidate footprint must lie inside the grid and be empty. The break
                        // only leaves the y loop, but the false flag also stops the support check
                        // for later columns.
                        if (!RoomManager.IsInsideGrid(roomIndex) || RoomManager.GetEmplacementFilled((int)survivalWay, roomIndex.x, roomIndex.y) != null)
                        {
                            cellsAreFree = false;
                            break;
                        }
                    }
                    if (cellsAreFree)
                    {
                        // Support comes from the bottom grid row or from any occupied cell
                        // directly below a footprint column. Example: offset (2, 0) from a room at
                        // cell (3, 1) with a 1 by 1 size gives candidate (5, 1). It qualifies if
                        // it is free and (5, 0) holds a room.
                        if (anchorPointPosition.y - 1 < 0 || !RoomManager.CheckRoomNullOrEmpty(RoomManager.GetEmplacementFilled((int)survivalWay, (int)anchorPointPosition.x + x, (int)anchorPointPosition.y - 1)))
                        {
                            canBuildDown = true;

                        }
                    }
                }
                if (cellsAreFree && canBuildDown)
                {
                    // Spawns the anchor button at the centre of the candidate origin cell.
                    PoolManager.Instance.ReuseObject(E_PoolEnum.Button_AnchorRoom, Grid.Instance.GetCellCenterPosition(Grid.Instance.GetPositionCellByIndex((int)anchorPointPosition.x, (int)anchorPointPosition.y)));
                }
            }
        }
    }

    private void ManageDisplayButtonUpgradeRoom(E_RoomType roomType)
    {
        // Shows no upgrade button once the index reaches the number of upgrade levels.
        if (_currentState != E_RoomState.Completed || roomType != CurrentData.GetRoomType() || m_currentUpgradeIndex >= m_upgradeLevels.Count)
        {
            return;
        }
        PoolManager.Instance.ReuseObject(E_PoolEnum.Button_UpgradeRoom, m_centerPosition);
    }

    private void ManageDisplayButtonRepairRoom(E_RoomType roomType)
    {
        // Repair buttons appear only on damaged rooms of the requested type.
        if (_currentState != E_RoomState.Completed || roomType != CurrentData.GetRoomType() || IsFullLife)
        {
            return;
        }
        PoolManager.Instance.ReuseObject(E_PoolEnum.Button_RepairRoom, m_centerPosition);
    }

    private void ManageDisplayButtonWorkRoom(E_RoomType roomType)
    {
        RoomComponent<I_OccupationHandler> roomOccupation = GetComponent<RoomComponent<I_OccupationHandler>>();
        // Needs an occupation component with a free emplacement, meaning fewer occupants than
        // emplacements.
        if (_currentState != E_RoomState.Completed || roomType != CurrentData.GetRoomType() || roomOccupation == null || roomOccupation.Occupants.Count >= roomOccupation.Emplacements.Count)
        {
            return;
        }
        PoolManager.Instance.ReuseObject(E_PoolEnum.Button_WorkRoom, m_centerPosition);
    }

    public RoomComponent<T> GetRoomComponent<T>()
    {
        // Returns the first component of the requested generic type, relying on Awake having
        // filled the array. If none matches, it logs an error and returns null.
        foreach (I_RoomComponent roomComponent in m_RoomComponents)
        {
            if (roomComponent is RoomComponent<T>)
            {
                return roomComponent as RoomComponent<T>;
            }
        }
        Debug.LogError("Room " + name + " doesn't have a " + typeof(T).Name + " Room Component");
        return null;
    }
}

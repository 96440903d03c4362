using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Scene singleton holding the main camera, the tag stacking order, a skin pool per species and
/// the rooms the village starts with.
/// </summary>
public class GameManager : MonoBehaviour
{
    [Serializable]
    private struct SpeciesSkin
    {
        public E_SpeciesType species;
        public E_PoolEnum pool;
    }

    [Serializable]
    private struct StartingRoom
    {
        public E_RoomType roomType;
        public Vector2Int cell;
    }

    #region Fields
    private static GameManager _instance = null;
    public static GameManager Instance => _instance;

    [SerializeField] private MainCamera m_mainCamera = null;
    [Tooltip("Stacking order of the pointer's raycast: a later tag is higher")]
    [SerializeField] private string[] m_tags = null;
    [SerializeField] private SpeciesSkin[] m_speciesSkins = null;
    [SerializeField] private StartingRoom[] m_startingRooms = null;

    public MainCamera MainCamera => m_mainCamera;
    public string[] Tags => m_tags;
    #endregion

    /// <summary>
    /// Takes the species' skin from its pool, under the parent at its position; the caller gives
    /// it back through its PoolObject.
    /// </summary>
    public static CharacterSkinner CreateSpeciesRenderer(E_SpeciesType species, Transform parent)
    {
        E_PoolEnum pool = Array.Find(_instance.m_speciesSkins, skin => skin.species == species).pool;
        return PoolManager.Instance.ReuseObject(pool, parent.position, Quaternion.identity, null, parent).GetComponent<CharacterSkinner>();
    }

    /// <summary>
    /// Waits one frame, so RoomManager has made its grid in its Start, then creates each starting
    /// room at its cell; they then build like any room.
    /// </summary>
    private IEnumerator PlaceStartingRooms()
    {
        yield return null;
        foreach (StartingRoom room in m_startingRooms)
        {
            RoomManager.CreateRoom(room.roomType, Grid.Instance.GetPositionCellByIndex(room.cell.x, room.cell.y));
        }
    }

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

    private void Start()
    {
        StartCoroutine(PlaceStartingRooms());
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

using System;
using System.Collections.Generic;
using System.IO;
using Com.Diluvian.DayCycleHandling;
using Com.Diluvian.MoraleHandling.Emotes;
using Com.Diluvian.Rooms;
using UnityEngine;

/// <summary>
/// Scene singleton answering the shared look-ups: a sprite per enum value, the room datas and
/// their pools, and the species and survival way links read from the streaming data.
/// </summary>
public class GlobalDatasManager : MonoBehaviour
{
    public const string m_DatasFile = "GlobalDatas.json";

    [Serializable]
    private struct EnumSprite<T>
    {
        public T key;
        public Sprite sprite;
    }

    [Serializable]
    private struct RoomPool
    {
        public SO_RoomDatas datas;
        public E_PoolEnum pool;
    }

    #region Fields
    private static GlobalDatasManager _instance = null;

    [SerializeField] private EnumSprite<E_ResourceType>[] m_ResourceSprites = null;
    [SerializeField] private EnumSprite<E_SurvivalWayType>[] m_SurvivalIcons = null;
    [SerializeField] private EnumSprite<E_DayPart>[] m_DayCycleSprites = null;
    [SerializeField] private EnumSprite<E_Emote>[] m_EmoteSprites = null;
    [SerializeField] private RoomPool[] m_Rooms = null;

    private Dictionary<E_ResourceType, Sprite> m_ResourceSpritesByType;
    private Dictionary<E_SurvivalWayType, Sprite> m_SurvivalIconsByType;
    private Dictionary<E_DayPart, Sprite> m_DayCycleSpritesByPart;
    private Dictionary<E_Emote, Sprite> m_EmoteSpritesByEmote;
    private Dictionary<E_RoomType, RoomPool> m_RoomsByType;
    private Dictionary<E_SpeciesType, E_SurvivalWayType> m_SurvivalWayBySpecies;
    private Dictionary<E_SurvivalWayType, E_RoomType> m_RoomBySurvivalWay;
    #endregion

    #region Getters
    public static Sprite GetGeneralResourceSprite(E_ResourceType resourceType) => _instance.m_ResourceSpritesByType[resourceType];
    public static Sprite GetSurvivalIcon(E_SurvivalWayType survivalWay) => _instance.m_SurvivalIconsByType[survivalWay];
    public static Sprite GetDayCycleSprite(E_DayPart dayPart) => _instance.m_DayCycleSpritesByPart[dayPart];
    public static Sprite GetEmoteSprite(E_Emote emote) => _instance.m_EmoteSpritesByEmote[emote];
    public static SO_RoomDatas GetRoomDatas(E_RoomType roomType) => _instance.m_RoomsByType[roomType].datas;
    public static E_PoolEnum GetRoomPoolObjectType(E_RoomType roomType) => _instance.m_RoomsByType[roomType].pool;
    public static E_SurvivalWayType GetSurvivalWaySpecies(E_SpeciesType species) => _instance.m_SurvivalWayBySpecies[species];
    public static I_RoomHandler GetSurvivalWayRoomAffectedBySpeciesType(E_SpeciesType species) => GetRoomDatas(_instance.m_RoomBySurvivalWay[GetSurvivalWaySpecies(species)]);
    #endregion

    /// <summary>
    /// On duplicate keys the last entry wins.
    /// </summary>
    private static Dictionary<T, Sprite> ToDictionary<T>(EnumSprite<T>[] pairs)
    {
        Dictionary<T, Sprite> result = new Dictionary<T, Sprite>();
        foreach (EnumSprite<T> pair in pairs)
        {
            result[pair.key] = pair.sprite;
        }
        return result;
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

        m_ResourceSpritesByType = ToDictionary(m_ResourceSprites);
        m_SurvivalIconsByType = ToDictionary(m_SurvivalIcons);
        m_DayCycleSpritesByPart = ToDictionary(m_DayCycleSprites);
        m_EmoteSpritesByEmote = ToDictionary(m_EmoteSprites);
        m_RoomsByType = new Dictionary<E_RoomType, RoomPool>();
        foreach (RoomPool room in m_Rooms)
        {
            m_RoomsByType[room.datas.GetRoomType()] = room;
        }

        GlobalDatasBuffer datas = JsonUtility.FromJson<GlobalDatasBuffer>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, m_DatasFile)));
        m_SurvivalWayBySpecies = new Dictionary<E_SpeciesType, E_SurvivalWayType>();
        foreach (SpeciesDatasBuffer species in datas.SpeciesDatas)
        {
            m_SurvivalWayBySpecies[Enum.Parse<E_SpeciesType>(species.Species)] = Enum.Parse<E_SurvivalWayType>(species.SurvivalWay);
        }
        m_RoomBySurvivalWay = new Dictionary<E_SurvivalWayType, E_RoomType>();
        foreach (SurvivalWayDatasBuffer survivalWay in datas.SurvivalWayDatas)
        {
            m_RoomBySurvivalWay[Enum.Parse<E_SurvivalWayType>(survivalWay.SurvivalWay)] = Enum.Parse<E_RoomType>(survivalWay.RoomAffected);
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

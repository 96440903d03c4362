/*
 * Builds every lookup once in Awake. The inspector's enum-to-sprite pairs and room entries become
 * dictionaries, and a JSON file read from streaming assets links each species to a survival way
 * and each survival way to a room type. The static getters read these dictionaries through the
 * kept instance, so they work only after that Awake has run, and a key that no entry supplied
 * throws KeyNotFoundException.
 */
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
    /// <summary>
    /// Name of the JSON file, combined with Application.streamingAssetsPath in Awake.
    /// </summary>
    public const string m_datasFile = "GlobalDatas.json";

    /// <summary>
    /// Serializable so the inspector can edit arrays of these pairs; Awake turns each array into a
    /// dictionary.
    /// </summary>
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

    [SerializeField] private EnumSprite<E_ResourceType>[] m_resourceSprites = null;
    [SerializeField] private EnumSprite<E_SurvivalWayType>[] m_survivalIcons = null;
    [SerializeField] private EnumSprite<E_DayPart>[] m_dayCycleSprites = null;
    [SerializeField] private EnumSprite<E_Emote>[] m_emoteSprites = null;
    /// <summary>
    /// Awake keys these entries by each datas' own room type, not by their position in the array.
    /// </summary>
    [SerializeField] private RoomPool[] m_rooms = null;

    private Dictionary<E_ResourceType, Sprite> m_resourceSpritesByType;
    private Dictionary<E_SurvivalWayType, Sprite> m_survivalIconsByType;
    private Dictionary<E_DayPart, Sprite> m_dayCycleSpritesByPart;
    private Dictionary<E_Emote, Sprite> m_emoteSpritesByEmote;
    private Dictionary<E_RoomType, RoomPool> m_roomsByType;
    private Dictionary<E_SpeciesType, E_SurvivalWayType> m_survivalWayBySpecies;
    private Dictionary<E_SurvivalWayType, E_RoomType> m_roomBySurvivalWay;
    #endregion

    #region Getters
    public static Sprite GetGeneralResourceSprite(E_ResourceType resourceType) => _instance.m_resourceSpritesByType[resourceType];
    public static Sprite GetSurvivalIcon(E_SurvivalWayType survivalWay) => _instance.m_survivalIconsByType[survivalWay];
    public static Sprite GetDayCycleSprite(E_DayPart dayPart) => _instance.m_dayCycleSpritesByPart[dayPart];
    public static Sprite GetEmoteSprite(E_Emote emote) => _instance.m_emoteSpritesByEmote[emote];
    public static SO_RoomDatas GetRoomDatas(E_RoomType roomType) => _instance.m_roomsByType[roomType].datas;
    public static E_PoolEnum GetRoomPoolObjectType(E_RoomType roomType) => _instance.m_roomsByType[roomType].pool;
    public static E_SurvivalWayType GetSurvivalWaySpecies(E_SpeciesType species) => _instance.m_survivalWayBySpecies[species];
    /// <summary>
    /// Three lookups in a row: species to survival way and survival way to room type, both from the
    /// JSON, then room type to the inspector's datas; if any step has no entry, the call throws.
    /// </summary>
    public static I_RoomHandler GetSurvivalWayRoomAffectedBySpeciesType(E_SpeciesType species) => GetRoomDatas(_instance.m_roomBySurvivalWay[GetSurvivalWaySpecies(species)]);
    #endregion

    /// <summary>
    /// On duplicate keys the last entry wins.
    /// </summary>
    private static Dictionary<T, Sprite> ToDictionary<T>(EnumSprite<T>[] pairs)
    {
        Dictionary<T, Sprite> result = new Dictionary<T, Sprite>();
        foreach (EnumSprite<T> pair in pairs)
        {
            // The indexer replaces an existing key, where Add would throw.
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
            // Returning before the dictionaries are built keeps a duplicate from reading the data
            // file.
            return;
        }
        _instance = this;

        m_resourceSpritesByType = ToDictionary(m_resourceSprites);
        m_survivalIconsByType = ToDictionary(m_survivalIcons);
        m_dayCycleSpritesByPart = ToDictionary(m_dayCycleSprites);
        m_emoteSpritesByEmote = ToDictionary(m_emoteSprites);
        m_roomsByType = new Dictionary<E_RoomType, RoomPool>();
        foreach (RoomPool room in m_rooms)
        {
            m_roomsByType[room.datas.GetRoomType()] = room;
        }

        // Read synchronously, so the JSON maps exist before any Start runs; a missing file throws
        // here and leaves both maps null.
        GlobalDatasBuffer datas = JsonUtility.FromJson<GlobalDatasBuffer>(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, m_datasFile)));
        m_survivalWayBySpecies = new Dictionary<E_SpeciesType, E_SurvivalWayType>();
        foreach (SpeciesDatasBuffer species in datas.SpeciesDatas)
        {
            // Enum.Parse matches value names exactly and throws on an unknown name, so a JSON
            // string such as "Human" must spell an existing value.
            m_survivalWayBySpecies[Enum.Parse<E_SpeciesType>(species.Species)] = Enum.Parse<E_SurvivalWayType>(species.SurvivalWay);
        }
        m_roomBySurvivalWay = new Dictionary<E_SurvivalWayType, E_RoomType>();
        foreach (SurvivalWayDatasBuffer survivalWay in datas.SurvivalWayDatas)
        {
            m_roomBySurvivalWay[Enum.Parse<E_SurvivalWayType>(survivalWay.SurvivalWay)] = Enum.Parse<E_RoomType>(survivalWay.RoomAffected);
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

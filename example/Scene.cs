// The example's scene: lays out on the stand-in engine what the editor's scene, prefabs and assets would
// hold for the game, then loads it. Missing art is blank: placeholder sprites named after what they show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scene
{
    static readonly Dictionary<string, Sprite> s_Sprites = new Dictionary<string, Sprite>();
    static readonly SortedDictionary<E_PoolEnum, PoolData> s_Pools = new SortedDictionary<E_PoolEnum, PoolData>();
    static readonly List<GameObject> s_Authored = new List<GameObject>();
    static readonly List<ScriptableObject> s_Assets = new List<ScriptableObject>();

    // Shared between the parts of the layout: tags in stacking order, the layer of rooms (one of
    // RoomManager.layerMaskInteractable's) and the layer of resource items.
    public static readonly string[] Tags = { "Untagged", "Room", "Character", "Button", "DropArea", "Resource" };
    public const int LayerRoom = 3;
    public const int LayerResource = 8;

    // Filled by LayoutRooms.
    public static readonly Dictionary<E_RoomType, SO_RoomDatas> RoomDatas = new Dictionary<E_RoomType, SO_RoomDatas>();
    public static readonly Dictionary<E_ResourceType, SO_ResourceDatas> ResourceDatas = new Dictionary<E_ResourceType, SO_ResourceDatas>();
    public static readonly List<(E_RoomType room, Vector2Int cell)> StartingRooms = new List<(E_RoomType, Vector2Int)>();

    // Filled by LayoutCharacters: WorldManager's day lists.
    public static Com.Diluvian.Worlds.SO_WorldAction[] WorldDayStart = new Com.Diluvian.Worlds.SO_WorldAction[0];
    public static Com.Diluvian.Worlds.WorldManager.DayPartAction[] WorldDayParts = new Com.Diluvian.Worlds.WorldManager.DayPartAction[0];
    public static Com.Diluvian.Worlds.SO_WorldAction[] WorldDayEnd = new Com.Diluvian.Worlds.SO_WorldAction[0];
    public static readonly List<(E_SpeciesType species, E_PoolEnum pool)> SpeciesSkins = new List<(E_SpeciesType, E_PoolEnum)>();

    // Filled by LayoutEnvironment: the post-process volume that the weather and the effects share.
    public static UnityEngine.Rendering.Volume Volume;

    /// <summary>
    /// Resets the world and loads the scene: every object gets its values, the editor's OnValidate runs, then
    /// the objects wake. Call Engine.Step (or Host) afterwards to play.
    /// </summary>
    public static void Load()
    {
        Engine.Reset();
        Physics2D.queriesStartInColliders = false; // the project's Physics 2D setting: rooms cast their rays from inside themselves
        s_Sprites.Clear(); s_Pools.Clear(); s_Authored.Clear(); s_Assets.Clear();
        RoomDatas.Clear(); ResourceDatas.Clear(); StartingRooms.Clear(); SpeciesSkins.Clear();
        Engine.BeginLoad();
        LayoutManagers();
        LayoutRooms();
        LayoutCharacters();
        LayoutEnvironment();
        LayoutCore();
        foreach (var asset in s_Assets) Engine.Validate(asset);
        foreach (var go in s_Authored.Where(g => g.transform.parent == null)) Engine.Validate(go);
        Engine.EndLoad();
    }

    // ---------------------------------------------------------------- authoring helpers

    /// <summary>A placeholder sprite named after what it shows (one per name).</summary>
    public static Sprite Sprite(string name)
    {
        if (!s_Sprites.TryGetValue(name, out var sprite)) s_Sprites[name] = sprite = new Sprite(name);
        return sprite;
    }

    /// <summary>A scene object, active, at a local position under its parent.</summary>
    public static GameObject New(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        s_Authored.Add(go);
        return go;
    }

    /// <summary>A prefab root: never wakes; Instantiate gives live copies.</summary>
    public static GameObject Prefab(string name)
    {
        var go = New(name);
        Engine.MarkAsPrefab(go);
        return go;
    }

    /// <summary>Adds a component (or takes the one already there) and sets its serialized fields: name, value, ...</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var component = go.GetComponent(typeof(T)) is T existing && existing.GetType() == typeof(T) ? existing : go.AddComponent<T>();
        Set(component, fields);
        return component;
    }

    /// <summary>Sets serialized fields by name, as the Inspector does: name, value, name, value ...</summary>
    public static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Engine.SetField(target, (string)fields[i], fields[i + 1]);
    }

    /// <summary>A data asset with its serialized values.</summary>
    public static T Asset<T>(string name, params object[] fields) where T : ScriptableObject
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.name = name;
        Set(asset, fields);
        s_Assets.Add(asset);
        return asset;
    }

    /// <summary>A box collider of the given size, offset to its centre from the pivot.</summary>
    public static BoxCollider2D Box(GameObject go, float width, float height, float offsetX = 0, float offsetY = 0, bool trigger = false)
    {
        var box = go.GetComponent<BoxCollider2D>() ?? go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.offset = new Vector2(offsetX, offsetY);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Registers a pooled prefab; PoolManager's data lists the pools in E_PoolEnum order.</summary>
    public static void Pool(E_PoolEnum type, GameObject prefab, int count)
    {
        Add<PoolObject>(prefab, "_typeObject", type);
        s_Pools[type] = new PoolData(type, prefab, count);
    }

    /// <summary>
    /// Sets a serialized array or list of a (possibly nested, private) serializable type: one entry per array
    /// of name, value pairs.
    /// </summary>
    public static void SetEntries(object target, string field, params object[][] entries)
    {
        var type = FieldType(target, field);
        var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
        Engine.SetField(target, field, entries.Select(pairs => Make(elementType, pairs)).ToList());
    }

    /// <summary>Sets a serialized field of a (possibly nested, private) serializable type from name, value pairs.</summary>
    public static void SetStruct(object target, string field, params object[] pairs) => Engine.SetField(target, field, Make(FieldType(target, field), pairs));

    static object Make(Type type, object[] pairs)
    {
        var value = Activator.CreateInstance(type);
        Set(value, pairs);
        return value;
    }

    static Type FieldType(object target, string field)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
            if (t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly) is { } f) return f.FieldType;
        throw new ArgumentException(field);
    }

    /// <summary>
    /// Fills each UIValue field (text, number, image or plain) of a component with a child object named after
    /// the field, holding the Text or Image it shows.
    /// </summary>
    public static void AutoUI(object component, Transform parent)
    {
        for (var t = component.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                if (typeof(Com.Common.GUI.UIValue).IsAssignableFrom(f.FieldType))
                    f.SetValue(component, UIValue(f.FieldType, f.Name.StartsWith("m_") ? f.Name.Substring(2) : f.Name, parent));
    }

    public static Com.Common.GUI.UIValue UIValue(Type type, string name, Transform parent)
    {
        var value = (Com.Common.GUI.UIValue)Activator.CreateInstance(type);
        var go = New(name, parent);
        Set(value, "m_Renderer", go);
        if (value is Com.Common.GUI.UIValue_Text) Set(value, "m_Text", Add<UnityEngine.UI.Text>(go));
        if (value is Com.Common.GUI.UIValue_Image) Set(value, "m_Image", Add<UnityEngine.UI.Image>(go));
        return value;
    }

    /// <summary>A UI button whose click calls the target's public method, as wired in the editor.</summary>
    public static UnityEngine.UI.Button Button(string name, Transform parent, UnityEngine.Object target, string method)
    {
        var button = Add<UnityEngine.UI.Button>(New(name, parent));
        if (target != null) button.onClick.AddPersistentListener(target, method);
        return button;
    }
}

// The rooms: resource and room data assets, one pooled prefab per room type, the construction buttons, resource
// items and their effects, and the rooms the village starts with.
using System.Collections.Generic;
using System.Linq;
using Com.Common.GUI;
using Com.Diluvian.BuildingHandling;
using Com.Diluvian.BuildingHandling.Rooms;
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.Rooms.Hosting.RoomComponents;
using Com.Diluvian.Rooms.Storing;
using Com.Diluvian.Rooms.Working;
using Com.Diluvian.WorkHandling;
using UnityEngine;
using R = E_ResourceType;
using T = E_RoomType;

public static partial class Scene
{
    /// <summary>
    /// Builds every room-related asset and prefab in a fixed order. Resource data comes first
    /// because RoomData reads the Food, Textile and Wood entries of ResourceDatas. Room data must
    /// exist before the prefabs because RoomPrefab reads RoomDatas[type]. Those dictionary lookups
    /// throw KeyNotFoundException if s_Resources lacks one of those three types.
    /// </summary>
    static void LayoutRooms()
    {
        // Resources: Food is level 1, so a room yielding it asks for a production cost.
        foreach (var r in s_Resources)
            ResourceDatas[r] = Asset<SO_ResourceDatas>(r.ToString(), "m_resourceName", r.ToString(), "m_resourceType", r,
                "m_level", r == R.Food ? 1 : 0, "m_visual", Sprite(r + "Item"));

        // Room data: cost, yield, time to build and life at level 0 (the Lighthouse and the Hangar take three hits);
        // every room leaves Wood debris; three upgrade levels, each one more life.
        RoomData(T.Lighthouse, R.Wood, null, 0, 3);
        RoomData(T.Lodgment, R.Wood, null, 1, 2);
        RoomData(T.Hangar, R.Wood, null, 1, 3);
        // The Kitchen yields Food and the Workshop yields Textile. Both pass the SO_ResourceDatas
        // asset rather than the enum. The Workshop is the only room whose construction costs
        // Metal.
        RoomData(T.Kitchen, R.Wood, ResourceDatas[R.Food], 1, 2);
        RoomData(T.Workshop, R.Metal, ResourceDatas[R.Textile], 2, 2);
        // Debris data is built directly rather than through RoomData. It has one upgrade level
        // with a single life point and no cost, production, debris or repair values. It also has
        // no hat.
        RoomDatas[T.Debris] = Asset<SO_RoomDatas>("DebrisDatas", "m_roomName", T.Debris, "m_survivalWay", E_SurvivalWayType.Village,
            "m_upgradeDatas", new List<UpgradeRoomDatas> { new UpgradeRoomDatas { m_maxLifePoint = 1 } }, "m_spriteIconOutside", Sprite("DebrisIcon"));

        // Room prefabs (pivot lower-left, anchors as cell offsets from the room's own cell).
        var side = new[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(0, 1) };
        // The Lighthouse uses LighthouseStoringRoom with two Food slots. The Hangar uses a plain
        // StoringRoom with three Wood slots. Each one-cell room anchors to its left, right and
        // upper neighbour cells.
        Storing(RoomPrefab(T.Lighthouse, 1, 1, E_RoomActivity.Storing, side), true, R.Food, 2);
        Hosting(RoomPrefab(T.Lodgment, 1, 1, E_RoomActivity.Hosting, side));
        Storing(RoomPrefab(T.Hangar, 1, 1, E_RoomActivity.Storing, side), false, R.Wood, 3);
        Working(RoomPrefab(T.Kitchen, 1, 1, E_RoomActivity.Working, side));
        // The two-cell Workshop anchors left of its first cell and right of its second, at (2,0).
        // It also anchors above each of its two cells.
        Working(RoomPrefab(T.Workshop, 2, 1, E_RoomActivity.Working, new Vector2(-1, 0), new Vector2(2, 0), new Vector2(0, 1), new Vector2(1, 1)));
        DebrisPrefab();

        // Construction buttons, bridge, resource item and effects.
        ButtonPrefab<InteractableBuilding>(E_PoolEnum.Button_AnchorRoom, "Anchor", 8);
        // Each button type gets its own pool. Room anchors get 8 instances and the per-room
        // buttons 4 each.
        ButtonPrefab<InteractableRoom_Upgrade>(E_PoolEnum.Button_UpgradeRoom, "UpgradeButton", 4);
        ButtonPrefab<InteractableRoom_Repair>(E_PoolEnum.Button_RepairRoom, "RepairButton", 4);
        ButtonPrefab<InteractableRoom_Work>(E_PoolEnum.Button_WorkRoom, "WorkButton", 4);
        var bridge = Prefab("Bridge");
        Add<SpriteRenderer>(bridge).sprite = Sprite("Bridge");
        Pool(E_PoolEnum.Bridge, bridge, 4);
        // Resource items carry the Resource tag and LayerResource. Their SpriteRenderer has no
        // sprite here.
        var item = Prefab("ResourceItem");
        item.tag = "Resource";
        item.layer = LayerResource;
        Box(item, 1.5f, 1.5f);
        Add<SpriteRenderer>(item);
        Add<ResourceItem>(item);
        Pool(E_PoolEnum.ResourceItem, item, 8);
        // FX_Build is the effect type BuildRenderer spawns. FX_Storage is the one storing rooms
        // spawn. FX_Build alone has no sprite and does not loop.
        Effect(E_PoolEnum.FX_Build, null, 1f, false, 4);
        Effect(E_PoolEnum.FX_Storage, "StorageHighlight", 1f, true, 3);
        var hover = Effect(E_PoolEnum.FX_Hover, "HoverGlow", 0.5f, true, 2);
        // Effect has not added an Animator, so Add creates one. Its state length is set to match
        // the 0.5 second hover duration.
        Add<Animator>(hover).stateLength = 0.5f;

        // The village starts with a completed Lighthouse and three rooms building on the ground row.
        StartingRooms.Add((T.Lighthouse, new Vector2Int(4, 0)));
        StartingRooms.Add((T.Hangar, new Vector2Int(3, 0)));
        StartingRooms.Add((T.Lodgment, new Vector2Int(5, 0)));
        StartingRooms.Add((T.Kitchen, new Vector2Int(2, 0)));
    }

    /// <summary>
    /// Registers the asset as type + "Datas", for example "KitchenDatas". Level 0 takes the given
    /// cost, build time and life. Level 1 costs Wood and level 2 costs Metal, each with time 2 and
    /// one more life than the previous level. For the Lighthouse (life 3) the levels have 3, 4 and
    /// 5 life points. Every room's debris yields one Wood, and repair costs Wood and takes 2.
    /// </summary>
    static void RoomData(T type, R cost, SO_ResourceDatas yield, int timeToBuild, int life)
    {
        static UpgradeRoomDatas Level(R cost, int time, int life) => new UpgradeRoomDatas { m_upgradeCost = cost, m_timeToBuild = time, m_maxLifePoint = life };
        RoomDatas[type] = Asset<SO_RoomDatas>(type + "Datas", "m_roomName", type, "m_survivalWay", E_SurvivalWayType.Village,
            "m_productionDatas", new ProductionRoomDatas { m_constructionCost = cost, m_yield = yield },
            "m_debrisDatas", new DebrisRoomDatas { m_debrisYield = ResourceDatas[R.Wood], m_quantity = 1 },
            "m_repairDatas", new RepairRoomDatas { m_repairCost = R.Wood, m_timeToRepair = 2 },
            "m_upgradeDatas", new List<UpgradeRoomDatas> { Level(cost, timeToBuild, life), Level(R.Wood, 2, life + 1), Level(R.Metal, 2, life + 2) },
            "m_spriteIconOutside", Sprite(type + "Icon"), "m_hat", Asset<Anima2D.SpriteMesh>(type + "Hat"));
    }

    /// <summary>A child object, with a sprite when named.</summary>
    static GameObject Part(string name, Transform parent, float x, float y, string sprite = null, bool active = true)
    {
        // New has already recorded the object, so even parts created inactive are validated with
        // their root when Load runs.
        var go = New(name, parent, x, y);
        if (sprite != null) Add<SpriteRenderer>(go).sprite = Sprite(sprite);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A room prefab of w x h cells: collider, facade, roof, fences, scraps, poles, bridges, one build step per
    /// time to build, two upgrade visuals (the last level has none), build spots and the construction effect.
    /// </summary>
    static Room RoomPrefab(T type, int w, int h, E_RoomActivity activity, params Vector2[] anchors)
    {
        // Each cell is 5 units square, so the two-cell Workshop is 10 by 5.
        float width = 5 * w, height = 5 * h;
        var go = Prefab("Room_" + type);
        go.tag = "Room";
        go.layer = LayerRoom;
        var t = go.transform;
        var room = Add<Room>(go);
        // The pivot is the lower-left corner, so centred parts sit at half the width and height.
        var outside = Part("Outside", t, width / 2, height / 2, type + "Outside");
        // Creates Level0 and Level1 under Outside; only Level0 starts active.
        var levels = Enumerable.Range(0, 2).Select(i => Part("Level" + i, outside.transform, 0, 0, type + "Level" + i, i == 0)).ToList();
        var roofs = Part("Roofs", t, 0, height);
        Part("RoofLeft", roofs.transform, 0.5f, 0.5f, "RoofLeft");
        Part("RoofMiddle", roofs.transform, width / 2, 0.5f, "Roof");
        Part("RoofRight", roofs.transform, width - 0.5f, 0.5f, "RoofRight");
        // GetChild(0) and GetChild(2) depend on the creation order above: left, middle, right. The
        // middle roof is in none of the three lists.
        Add<Room_Roofs>(roofs, "m_roofSectionLeft", new List<GameObject> { roofs.transform.GetChild(0).gameObject },
            "m_roofSectionRight", new List<GameObject> { roofs.transform.GetChild(2).gameObject }, "m_roof", new List<GameObject>());
        var fences = Part("Fences", t, 0, height);
        // One fence per cell at the cell centre: x = 2.5 and 7.5 for w = 2. All fences start
        // hidden and are numbered from 1.
        Add<Room_Fences>(fences, "m_fences", Enumerable.Range(0, w).Select(i => Part("Fence" + (i + 1), fences.transform, 2.5f + 5 * i, 0.3f, "Fence", false)).ToList());
        var scraps = Part("Scraps", t, 0, 0);
        // The two scrap renderers sit half a unit outside the left and right edges. Index 0
        // becomes ScrapLeft. They have no sprite and start inactive.
        Add<Room_Scraps>(scraps, "m_scrapsRenderer", new[] { -0.5f, width + 0.5f }.Select((x, i) => Add<SpriteRenderer>(Part(i == 0 ? "ScrapLeft" : "ScrapRight", scraps.transform, x, 1, null, false))).ToList());
        var poles = Part("Poles", t, 0, 0);
        // One pole per cell centre, half a unit below the floor. Poles stay active.
        Add<Room_Poles>(poles, "m_poles", Enumerable.Range(0, w).Select(i => Add<SpriteRenderer>(Part("Pole" + (i + 1), poles.transform, 2.5f + 5 * i, -0.5f, "Pole"))).ToList());
        var bridges = Add<Room_Bridges>(Part("Bridges", t, 0, 0));
        // Enumerable.Range(1, n) yields Step1 to Stepn, all hidden and centred. A time of 0 gives
        // no steps, and a negative time throws.
        var steps = Enumerable.Range(1, RoomDatas[type].GetTimeToBuildDebug()).Select(i => Part("Step" + i, t, width / 2, height / 2, type + "Step" + i, false)).ToList();
        var spots = Part("BuildSpots", t, 0, 0);
        // Two build spots along the floor at a third and two thirds of the width: 1.67 and 3.33
        // for one cell.
        for (int i = 0; i < 2; i++) Add<BuildingEmplacement>(Part("BuildSpot" + (i + 1), spots.transform, width * (i + 1) / 3, 0.5f));
        Add<BuildRenderer>(go, "m_FXType", E_PoolEnum.FX_Build, "m_FXParent", Part("BuildFX", t, width / 2, height / 2).transform,
            "m_SizeCoef", 5f, "m_EmplacementContainer", spots.transform);
        // Box adds the collider centred on the room. Inside and Walls are new active children
        // whose sprites are named after the room type.
        Set(room, "m_roomSizeUnit", new Vector2Int(w, h), "m_indexesAnchorPoint", anchors.ToList(), "_activity", activity,
            "m_boxCollider2D", Box(go, width, height, width / 2, height / 2), "m_inside", Part("Inside", t, width / 2, height / 2, type + "Inside"),
            "m_outside", outside, "m_walls", Part("Walls", t, width / 2, height / 2, type + "Walls"), "m_roomRoofs", roofs.GetComponent<Room_Roofs>(),
            "m_roomBridges", bridges, "m_roomFences", fences.GetComponent<Room_Fences>(), "m_roomScraps", scraps.GetComponent<Room_Scraps>(),
            "m_roomPoles", poles.GetComponent<Room_Poles>(), "m_buildStep", steps, "m_upgradeLevels", levels);
        // Parsing requires an E_PoolEnum member spelled Room_ followed by the room type, or it
        // throws ArgumentException.
        Pool(System.Enum.Parse<E_PoolEnum>("Room_" + type), go, 3);
        return room;
    }

    /// <summary>Storage slots on the floor, the shelves shown once it stores, its stock counters and highlight.</summary>
    static void Storing(Room room, bool lighthouse, R type, int slots)
    {
        var t = room.transform;
        var container = Part("Slots", t, 0, 0);
        // Slots are spaced 1.25 apart from x = 1.25. Three slots end at 3.75, inside one 5-unit
        // cell.
        for (int i = 0; i < slots; i++) Add<Storage>(Part("Slot" + (i + 1), container.transform, 1.25f * (i + 1), 1));
        // Both branches add the component to the room's own object, beside the Room component.
        var store = lighthouse ? Add<LighthouseStoringRoom>(room.gameObject) : Add<StoringRoom>(room.gameObject);
        Set(store, "m_StorageType", type, "m_StorageRendrer", Part("Shelves", t, 2.5f, 1.5f, "Shelves"), "m_FxType", E_PoolEnum.FX_Storage,
            "m_FxParent", Part("StorageFX", t, 2.5f, 2.5f).transform, "m_EmplacementContainer", container.transform,
            "m_UI_Stock_Current", UIValue(typeof(UIValue_Float), "StockCurrent", t), "m_UI_Stock_Max", UIValue(typeof(UIValue_Float), "StockMax", t),
            "m_UI_Stock_Visual", UIValue(typeof(UIValue_Image), "StockVisual", t));
    }

    /// <summary>Two beds inside, each showing when taken and the guest's days left.</summary>
    static void Hosting(Room room)
    {
        // The container holds only the two lodgings and is handed to Lodgement as its emplacement
        // list.
        var container = Part("Lodgings", room.transform, 0, 0);
        for (int i = 0; i < 2; i++)
        {
            var spot = Part("Lodging" + (i + 1), container.transform, 1.5f + 2 * i, 1);
            // Each bed renderer and day counter is a child of its own lodging spot, at x = 1.5 and
            // 3.5.
            Add<LodgingEmplacement>(spot, "m_IsInside", true, "m_OccupatedRenderer", Part("Occupied", spot.transform, 0, 0.5f, "Bed"),
                "m_DayRenderer", UIValue(typeof(UIValue_Float), "DaysLeft", spot.transform));
        }
        Add<Lodgement>(room.gameObject, "m_EmplacementContainer", container.transform);
    }

    /// <summary>Two work spots inside.</summary>
    static void Working(Room room)
    {
        var container = Part("WorkSpots", room.transform, 0, 0);
        // Work spots use the same x positions as beds, at x = 1.5 and 3.5, but half a unit lower.
        for (int i = 0; i < 2; i++) Add<WorkingEmplacement>(Part("WorkSpot" + (i + 1), container.transform, 1.5f + 2 * i, 0.5f), "m_IsInside", true);
        Add<Workplace>(room.gameObject, "m_EmplacementContainer", container.transform);
    }

    /// <summary>Debris: a heap and a chest, sized by the destroyed room, and scraps a neighbour reads; it never takes hits.</summary>
    static void DebrisPrefab()
    {
        // Debris is always one cell: 5 by 5 with its collider centred. Its scraps match
        // RoomPrefab's positions for w = 1.
        var go = Prefab("Room_Debris");
        go.tag = "Room";
        go.layer = LayerRoom;
        var t = go.transform;
        var scraps = Part("Scraps", t, 0, 0);
        Add<Room_Scraps>(scraps, "m_scrapsRenderer", new[] { -0.5f, 5.5f }.Select((x, i) => Add<SpriteRenderer>(Part(i == 0 ? "ScrapLeft" : "ScrapRight", scraps.transform, x, 1, null, false))).ToList());
        // Inside, Outside and Walls are empty children with no sprite. The Heap renderer gets no
        // sprite, while the Chest gets one.
        Add<DebrisRoom>(go, "m_roomScraps", scraps.GetComponent<Room_Scraps>(), "m_canBeHit", false, "m_rendererBG", Add<SpriteRenderer>(Part("Heap", t, 2.5f, 1.5f)),
            "m_rendererChest", Add<SpriteRenderer>(Part("Chest", t, 2.5f, 1, "Chest")), "m_boxCollider2D", Box(go, 5, 5, 2.5f, 2.5f),
            "m_inside", Part("Inside", t, 0, 0), "m_outside", Part("Outside", t, 0, 0), "m_walls", Part("Walls", t, 0, 0),
            "m_buildStep", new List<GameObject>(), "m_upgradeLevels", new List<GameObject>());
        Pool(E_PoolEnum.Room_Debris, go, 3);
    }

    static void ButtonPrefab<TButton>(E_PoolEnum type, string sprite, int count) where TButton : Interactable
    {
        // The prefab is named after its pool type, so the object and its pool share one name.
        var go = Prefab(type.ToString());
        go.tag = "Button";
        Add<SpriteRenderer>(go).sprite = Sprite(sprite);
        Add<TButton>(go);
        // The trigger box is 2 by 2, centred on the button's pivot rather than offset like rooms.
        Box(go, 2, 2, 0, 0, true);
        Pool(type, go, count);
    }

    /// <summary>
    /// Returns the prefab so the caller can add more components, as LayoutRooms does with the hover
    /// Animator.
    /// </summary>
    static GameObject Effect(E_PoolEnum type, string sprite, float duration, bool loop, int count)
    {
        var go = Prefab(type.ToString());
        if (sprite != null) Add<SpriteRenderer>(go).sprite = Sprite(sprite);
        // Duration and looping are set by serialized field name, like other components.
        Add<ParticleSystem>(go, "m_Duration", duration, "m_Loop", loop);
        Pool(type, go, count);
        return go;
    }
}

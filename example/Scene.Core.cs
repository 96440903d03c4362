// The scene's managers, camera, pointer controllers, village camp, world and UI.
using System.Collections.Generic;
using System.Linq;
using Com.Common.ActionHandling;
using Com.Common.GUI;
using Com.Common.GUI.HideGUI;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.Construction.UIConstruction;
using Com.Diluvian.DayCycleHandling;
using Com.Diluvian.DayCycleHandling.UI;
using Com.Diluvian.MoraleHandling.Emotes;
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.ResourceHandling.GUI;
using Com.Diluvian.Rooms;
using Com.Diluvian.Rooms.Hosting;
using Com.Diluvian.Villages;
using Com.Diluvian.Worlds;
using Com.ZenraTor.DiluvianOverFlow.Diluvian.Debug;
using Com.ZenraTor.DiluvianOverFlow.Diluvian.ResourceHandling.Debug;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    /// <summary>
    /// Filled by LayoutManagers and completed later by LayoutCore and LayoutUI.
    /// </summary>
    static GameManager s_GameManager;
    static GlobalDatasManager s_GlobalDatas;
    static ConstructionManager s_Construction;
    static OtherEffectsManager s_OtherEffects;
    /// <summary>
    /// Both are assigned in LayoutCore. LayoutUI and DebugCreator parent to Canvas, so Canvas must
    /// be set before them.
    /// </summary>
    public static Transform Canvas, Characters;

    /// <summary>
    /// These four resources get sprites and HUD stocks.
    /// </summary>
    static readonly E_ResourceType[] s_Resources = { E_ResourceType.Food, E_ResourceType.Wood, E_ResourceType.Metal, E_ResourceType.Textile };

    /// <summary>The scene singletons, first in the scene so they wake before the rest.</summary>
    static void LayoutManagers()
    {
        // Created before the other managers. The later steps look it up through s_GameManager.
        s_GameManager = Add<GameManager>(New("GameManager"), "m_tags", Tags);
        s_GlobalDatas = Add<GlobalDatasManager>(New("GlobalDatasManager"));
        // Each resource's sprite is named after it, for example Wood. None is added with a null
        // sprite so that it also has an entry.
        SetEntries(s_GlobalDatas, "m_resourceSprites", s_Resources.Select(r => new object[] { "key", r, "sprite", Sprite(r.ToString()) })
            .Append(new object[] { "key", E_ResourceType.None, "sprite", null }).ToArray());
        SetEntries(s_GlobalDatas, "m_survivalIcons", new object[] { "key", E_SurvivalWayType.Village, "sprite", Sprite("VillageIcon") });
        // Every day part and every emote gets one entry. The day part sprite is named after the
        // part, and the emote sprite is the emote name followed by Emote.
        SetEntries(s_GlobalDatas, "m_dayCycleSprites", System.Enum.GetValues(typeof(E_DayPart)).Cast<E_DayPart>().Select(p => new object[] { "key", p, "sprite", Sprite(p.ToString()) }).ToArray());
        SetEntries(s_GlobalDatas, "m_emoteSprites", System.Enum.GetValues(typeof(E_Emote)).Cast<E_Emote>().Select(e => new object[] { "key", e, "sprite", Sprite(e + "Emote") }).ToArray());
        s_Construction = Add<ConstructionManager>(New("ConstructionManager"));
        SetEntries(s_Construction, "m_survivalWayLogos", new object[] { "survivalWay", E_SurvivalWayType.Village, "logo", Sprite("VillageLogo") });
        var effects = New("EffectManager");
        // One object holds both managers: a bloom peak of 5 over 0.5, and an EffectManager that
        // refers to the OtherEffectsManager beside it.
        s_OtherEffects = Add<OtherEffectsManager>(effects, "m_bloomPeak", 5f, "m_bloomDuration", 0.5f);
        Add<EffectManager>(effects, "m_otherEffectsManager", s_OtherEffects);
        // Grid and RoomManager are both set to 10 by 6 cells.
        Add<Grid>(New("Grid"), "m_size", new Vector3(10, 6, 1));
        // The scrap visuals are Scrap1 to Scrap4.
        var rooms = Add<RoomManager>(New("RoomManager"), "m_sizeX", 10, "m_sizeY", 6,
            "m_scrapsVisuals", Enumerable.Range(1, 4).Select(i => Sprite("Scrap" + i)).ToList());
        // Three debris entries of one sprite each.
        SetEntries(rooms, "m_debrisVisuals",
            new object[] { "debris", new List<Sprite> { Sprite("Debris1") } },
            new object[] { "debris", new List<Sprite> { Sprite("Debris2") } },
            new object[] { "debris", new List<Sprite> { Sprite("Debris3") } });
        // The village is laid out as part of the managers step.
        LayoutVillage();
    }

    /// <summary>The village and its camp: three spots around a fire.</summary>
    static void LayoutVillage()
    {
        var village = New("Village");
        Add<Village>(village);
        // The camp sits at x -10 under the village, with the fire one unit above the camp's
        // origin.
        var camp = New("Camp", village.transform, -10, 0);
        var fire = New("Fire", camp.transform, 0, 1);
        Add<SpriteRenderer>(fire).sprite = Sprite("Fire");
        // The container is the camp's own transform, so the fire and the spots below are all its
        // children.
        Add<HostingPlace>(camp, "m_EmplacementContainer", camp.transform, "m_FireCamp", fire);
        for (int i = 0; i < 3; i++)
        {
            // Spots sit at local x -3, 0 and 3. Each is tagged Room, has a 2 by 2 box, a tent as
            // its occupied renderer and a DaysLeft float display.
            var spot = New("CampSpot" + (i + 1), camp.transform, -3 + 3 * i, 0);
            spot.tag = "Room";
            Box(spot, 2, 2, 0, 1);
            var occupied = New("Occupied", spot.transform, 0, 1);
            Add<SpriteRenderer>(occupied).sprite = Sprite("Tent");
            var emplacement = Add<HostingEmplacement>(spot, "m_OccupatedRenderer", occupied);
            Set(emplacement, "m_DayRenderer", UIValue(typeof(UIValue_Float), "DaysLeft", spot.transform));
            Add<HostableEmplacementInteractable>(spot);
        }
    }

    /// <summary>Camera, pointer, world, pools and UI, once the other parts have registered their data.</summary>
    static void LayoutCore()
    {
        // Camera with its panels.
        var cameraObject = New("Main Camera", null, 25, 15, -45);
        // Camera.main returns the first enabled camera tagged MainCamera, and Host.ToScreen relies
        // on it.
        cameraObject.tag = "MainCamera";
        var camera = Add<Camera>(cameraObject);
        // Kept equal to the safe zone's field of view of 60.
        camera.fieldOfView = 60;
        var safeZone = Add<PerspectiveSafeZone>(cameraObject, "m_fieldOfView", 60f);
        Canvas = New("Canvas").transform;
        var shortcuts = New("Shortcuts", Canvas);
        Add<Text>(shortcuts).text = "Arrows/ZQSD move, wheel zooms, A free move, C shortcuts, X camera speed, E hide UI, B boat, W wave, T thunder, 1-7 weather";
        shortcuts.SetActive(false);
        var speedPanel = New("CameraSpeed", Canvas);
        // The boundaries span x -40 to 90 and y -20 to 60. The camera starts at z -45, which
        // equals m_zoomDistanceMax.
        var mainCamera = Add<MainCamera>(cameraObject, "m_Camera", camera, "m_perspectiveSafeZone", safeZone,
            "m_boundaries", new Rect(-40, -20, 130, 80), "m_stepValueMoving", 20f, "m_smoothTimeMove", 5f,
            "m_durationTransition", 1f, "m_speedTransition", 1f, "m_zoomDistanceMin", -12f, "m_zoomDistanceMax", -45f,
            "m_mouseSensibilityMin", 0.02f, "m_mouseSensibilityMax", 0.08f, "m_shortcutTEMP", shortcuts, "m_CameraSliderTEMP", speedPanel);
        var slider = Add<Slider>(New("SpeedSlider", speedPanel.transform));
        // The range is set before the value. Setting the value first would clamp 20 to the default
        // 0..1 range and leave 1. The start of 20 matches m_stepValueMoving.
        slider.minValue = 1; slider.maxValue = 50; slider.value = 20;
        slider.onValueChanged.AddPersistentListener(mainCamera, nameof(MainCamera.OnChangeSliderValueInputSpeed));
        var field = Add<InputField>(New("SpeedField", speedPanel.transform));
        Add<ScrollSpeedManager>(speedPanel, "m_Camera", mainCamera, "m_Slider", slider, "m_Text", field);
        // The panel is deactivated only after its children are wired.
        speedPanel.SetActive(false);
        Set(s_GameManager, "m_mainCamera", mainCamera);
        // Copies the species skins and starting rooms gathered earlier.
        SetEntries(s_GameManager, "m_speciesSkins", SpeciesSkins.Select(s => new object[] { "species", s.species, "pool", s.pool }).ToArray());
        SetEntries(s_GameManager, "m_startingRooms", StartingRooms.Select(r => new object[] { "roomType", r.room, "cell", r.cell }).ToArray());
        // Each room's data is paired with the pool named Room_ plus its type, so Kitchen gives
        // Room_Kitchen. Enum.Parse throws if that member does not exist.
        SetEntries(s_GlobalDatas, "m_rooms", RoomDatas.Select(r => new object[] { "datas", r.Value, "pool", System.Enum.Parse<E_PoolEnum>("Room_" + r.Key) }).ToArray());
        Set(s_OtherEffects, "m_volume", Volume);

        // Pointer: the player controller and its four modes.
        var pointer = New("PlayerController");
        // The four controllers share one object. A mask of -1 sets every bit, so it covers all
        // layers. Drag and drop picks up only LayerResource and drops on every other layer.
        Add<PlayerController>(pointer, "m_camera", camera,
            "m_classicController", Add<ClassicController>(pointer, "m_layerMaskInteractable", (LayerMask)(-1)),
            "m_noneController", Add<NoneController>(pointer),
            "m_constructionController", Add<ConstructionController>(pointer, "m_layerMaskInteractable", (LayerMask)(-1)),
            "m_dragAndDropController", Add<DragAndDropController>(pointer, "m_camera", camera,
                "m_layerMaskInteractable", (LayerMask)(1 << LayerResource), "m_layerMaskDropArea", (LayerMask)~(1 << LayerResource)));

        // World: the day cycle's actions and the characters' container.
        Characters = New("Characters").transform;
        var world = New("WorldManager");
        // An actor with no behaviours beside the World day object.
        Add<Actor>(world, "m_Behaviours", new SO_Behaviour[0]);
        Add<DayObject>(world, "m_DayObjectType", E_DayObjectType.World);
        // The day lists are read at this point, so WorldDayParts must already hold the Dusk entry.
        Add<WorldManager>(world, "m_CharacterContainer", Characters, "OnDayStart", WorldDayStart, "OnDayPart", WorldDayParts, "OnDayEnd", WorldDayEnd);

        LayoutUI();

        // ToList copies the pools registered so far, so a pool registered after this call is
        // missing from PoolData.
        Add<PoolManager>(New("PoolManager"), "m_poolData", Asset<SO_PoolData>("PoolData", "m_datas", s_Pools.Values.ToList()));
    }

    static void LayoutUI()
    {
        // Day: the counters, the button that ends the day part and the wheel of four icons.
        var dayObject = New("DayUI", Canvas);
        var wheelObject = New("DayWheel", dayObject.transform);
        var icons = Enumerable.Range(0, 4).Select(i => Add<Image>(New("DayIcon" + i, wheelObject.transform))).ToArray();
        icons[0].sprite = Sprite("Dawn"); icons[1].sprite = Sprite("Morning"); icons[3].sprite = Sprite("Night"); // current, next, last
        Add<Actor>(wheelObject, "m_Behaviours", new SO_Behaviour[0]);
        // The wheel rotates at speed 1 along a linear curve from 0 to 1.
        var wheel = Add<DayWheel>(wheelObject, "m_DayObjectType", E_DayObjectType.UI, "m_DayPartsIcons", icons, "m_RotationSpeed", 1f,
            "m_Curve", AnimationCurve.Linear(0, 0, 1, 1));
        Add<Actor>(dayObject, "m_Behaviours", new SO_Behaviour[0]);
        var dayUI = Add<DayUI>(dayObject, "m_DayObjectType", E_DayObjectType.UI, "m_DayWheel", wheel);
        Set(dayUI, "m_CurrentDayRenderer", UIValue(typeof(UIValue_Float), "Day", dayObject.transform),
            "m_CurrentDayPartRender", UIValue(typeof(UIValue_Text), "DayPart", dayObject.transform));
        // The day button calls DayUI.OnButtonClick.
        Button("DayButton", dayObject.transform, dayUI, nameof(DayUI.OnButtonClick));

        // The description book: a page for rooms and one for characters.
        var bookObject = New("Book", Canvas);
        var book = Add<UI_Description>(bookObject, "m_OverPos", New("BookPosition", Canvas, 0, 20).transform,
            "m_CharacterHosted", Sprite("Hosted"), "m_CharacterLodged", Sprite("Lodged"));
        AutoUI(book, bookObject.transform);
        Points(book, bookObject.transform);
        // Four occupant images, Occupant1 to Occupant4.
        Set(book, "m_OccupantsPictures", Enumerable.Range(1, 4).Select(i => (UIValue_Image)UIValue(typeof(UIValue_Image), "Occupant" + i, bookObject.transform)).ToList());
        SetStruct(book, "m_FrontRenderer", "renderer", UIValue(typeof(UIValue_Image), "FrontRenderer", bookObject.transform),
            "character", Sprite("Characters"), "resource", Sprite("Resources"));
        // Skip(1) leaves out the first declared species. The action types below skip their first
        // value the same way.
        SetEntries(book, "m_CharacterPictures", System.Enum.GetValues(typeof(E_SpeciesType)).Cast<E_SpeciesType>().Skip(1)
            .Select(s => new object[] { "species", s, "picture", Sprite(s + "Portrait") }).ToArray());
        SetEntries(book, "m_CharacterActivities", System.Enum.GetValues(typeof(CharacterActor.E_ActionType)).Cast<CharacterActor.E_ActionType>().Skip(1)
            .Select(a => new object[] { "action", a, "sprite", Sprite(a + "Activity") }).ToArray());

        // The room panel.
        var infoObject = New("RoomInfo", Canvas);
        var info = Add<UI_RoomInfo>(infoObject, "m_OverPos", New("RoomInfoPosition", Canvas, 0, 10).transform);
        AutoUI(info, infoObject.transform);
        Points(info, infoObject.transform);

        // The village's stock per resource.
        var hudObject = New("HUD", Canvas);
        var hud = Add<HUD_Resources>(hudObject);
        foreach (var resource in s_Resources)
        {
            // One stock per resource is stored in the field named m_Stock_ plus the resource, for
            // example m_Stock_Food, and shown through FoodStock.
            var stock = new GUI_ResourceStock();
            Set(stock, "m_ResourceType", resource, "m_renderer", UIValue(typeof(UIValue_Float), resource + "Stock", hudObject.transform));
            Set(hud, "m_Stock_" + resource, stock);
        }

        // Construction mode's UI, with a build button.
        var buildUI = New("BuildUI", Canvas);
        var buildButton = New("BuildButton", buildUI.transform);
        var buildButtonComponent = Add<BuildButton>(buildButton, "m_SurvivalWay", Add<Image>(New("BuildSurvivalWay", buildButton.transform)),
            "m_Building", Add<Image>(New("BuildPicture", buildButton.transform)), "m_BuildingName", Add<TMPro.TextMeshProUGUI>(New("BuildName", buildButton.transform)));
        // The build UI starts inactive. Both ConstructionManager and UIManager refer to it.
        buildUI.SetActive(false);
        Set(s_Construction, "m_buildButton", buildButtonComponent);
        Add<UIManager>(New("UIManager", Canvas), "m_buildUI", buildUI);
        // The hider covers only the HUD and the day UI.
        Add<GUIHider>(New("GUIHider", Canvas), "m_ObjectsToHide", new[] { hudObject, dayObject });

        // The debug buttons that give a resource to their dispatcher: Wood, and Food for the Kitchen's production cost.
        DebugCreator("ResourceCreator", "DebugDispatcher", "DebugResourceButton", E_ResourceType.Wood, 5);
        DebugCreator("FoodCreator", "DebugFoodDispatcher", "DebugFoodButton", E_ResourceType.Food, 10);
    }

    /// <summary>
    /// The dispatcher sits at x -15 and the given height under the creator. It is tagged DropArea
    /// with a 2 by 2 box, and its button is made with a null target and method.
    /// </summary>
    static void DebugCreator(string name, string dispatcherName, string buttonName, E_ResourceType type, float y)
    {
        var creator = New(name, Canvas);
        var dispatcher = New(dispatcherName, creator.transform, -15, y);
        dispatcher.tag = "DropArea";
        Box(dispatcher, 2, 2);
        Add<ResourceDispatcher>(dispatcher);
        Add<ResourceCreator>(creator, "m_Resource", ResourceDatas[type], "m_Dispatcher", dispatcher.GetComponent<ResourceDispatcher>(),
            "button", Button(buttonName, creator.transform, null, null));
    }

    /// <summary>Life point outlines and fills (five each) and upgrade points (three) of a room page.</summary>
    static void Points(Component page, Transform parent)
    {
        // Five life outlines, five life fills and three upgrade points, each numbered from 1.
        Set(page, "m_lifePointsLine", Enumerable.Range(1, 5).Select(i => New("LifeLine" + i, parent)).ToList(),
            "m_lifePoints", Enumerable.Range(1, 5).Select(i => New("Life" + i, parent)).ToList(),
            "m_upgradePoints", Enumerable.Range(1, 3).Select(i => New("Upgrade" + i, parent)).ToList());
    }
}

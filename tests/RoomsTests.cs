// J6 and J13-J15 on the example scene, played with the player's input; then the rules they
// and J8-J10 rest on: build, upgrade, repair, hit and destroy steps, anchors, storing rules and the grid's bounds.
using System.Collections.Generic;
using System.Linq;
using Com.Common.GUI;
using Com.Diluvian.Construction.UIConstruction;
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.Rooms;
using Com.Diluvian.Rooms.Storing;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every fact and theory starts with Play, so each one reloads the example scene. World positions
/// use cells five units wide, so the centre of cell (x, y) is at (5x + 2.5, 5y + 2.5). For example,
/// the Kitchen at (2, 0) is clicked at (12.5, 2.5).
/// </summary>
public class RoomsTests
{
    static void Play()
    {
        Scene.Load();
        Engine.ThrowExceptions = true;
        // Seeding Unity's random generator with a fixed value makes the scene's random picks
        // repeat from run to run.
        Random.InitState(1);
        Engine.Step();
        Engine.Step(); // the starting rooms come one frame after the start
    }

    /// <summary>Six day parts: the rooms still building take one more step.</summary>
    static void PassDay()
    {
        // Six presses walk from Dawn through Night and back to the next Dawn. Each 1.1 s run lets
        // the day wheel finish turning, because a press while it turns does nothing.
        for (int part = 0; part < 6; part++) { Host.Press("DayButton"); Engine.Run(1.1f); }
    }

    /// <summary>
    /// First throws when no room matches. GetComponentsInChildren without true skips inactive
    /// objects, so a destroyed room can no longer be found this way and must be kept from an
    /// earlier call.
    /// </summary>
    static Room Room(E_RoomType type) => Engine.Find("Village").GetComponentsInChildren<Room>().First(r => r.CurrentData.GetRoomType() == type);
    /// <summary>
    /// Gives the room or debris filling cell (x, y), or null once the cell is freed; debris comes
    /// back as a DebrisRoom.
    /// </summary>
    static Room Cell(int x, int y) => RoomManager.GetEmplacementFilled(1, x, y);
    /// <summary>
    /// Inactive children are searched too, so hidden parts such as level visuals, scraps or roofs
    /// can still be found and their state read.
    /// </summary>
    static GameObject Part(Component root, string name) => root.GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
    /// <summary>
    /// Uses activeInHierarchy, so a part counts as shown only when it and all its parents are
    /// active.
    /// </summary>
    static bool Shown(Component root, string name) => Part(root, name).activeInHierarchy;
    static StoringRoom Store(E_RoomType type) => Room(type).GetComponent<StoringRoom>();
    /// <summary>
    /// The HUD counter is the object named after the resource type plus "Stock", for example
    /// "WoodStock".
    /// </summary>
    static string HudStock(E_ResourceType type) => Engine.Find(type + "Stock").GetComponent<Text>().text;

    /// <summary>The object a page's UIValue field shows, whatever the layout named it.</summary>
    static GameObject Ui(Component page, string field)
    {
        // Reads the page's private UIValue field by its name, then UIValue's private m_Renderer,
        // which is the GameObject actually drawn. With a misspelt field name, GetField returns
        // null and the chain throws.
        var value = (UIValue)page.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page);
        return (GameObject)typeof(UIValue).GetField("m_Renderer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(value);
    }
    static string UiText(Component page, string field) => Ui(page, field).GetComponent<Text>().text;
    /// <summary>
    /// Gives null rather than throwing when the Image has no sprite.
    /// </summary>
    static string UiSprite(Component page, string field) => Ui(page, field).GetComponent<Image>().sprite?.name;
    /// <summary>
    /// Returns one flag per object in the page's private list, read with activeSelf. Five points
    /// with the first three lit give {true, true, true, false, false}.
    /// </summary>
    static bool[] Points(Component page, string field) => ((List<GameObject>)page.GetType()
        .GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(page)).Select(g => g.activeSelf).ToArray();

    /// <summary>Cells of the pooled buttons of that kind now shown.</summary>
    static List<Vector2Int> Buttons(E_PoolEnum type) => PoolManager.Instance.transform.GetChild((int)type).Cast<Transform>()
        .Where(t => t.gameObject.activeSelf).Select(t => Grid.Instance.GetIndexCellByPosition(t.position)).OrderBy(c => c.x).ThenBy(c => c.y).ToList();
    /// <summary>
    /// Sorted by x then y in the same way as Buttons, so two lists holding the same cells compare
    /// equal whatever order they were written or pooled in.
    /// </summary>
    static List<Vector2Int> Cells(params (int x, int y)[] cells) => cells.Select(c => new Vector2Int(c.x, c.y)).OrderBy(c => c.x).ThenBy(c => c.y).ToList();

    /// <summary>Anchors a build of that room type shows; Escape then cancels the construction.</summary>
    static List<Vector2Int> Anchors(E_RoomType type)
    {
        // The callback does nothing, because only the anchors shown are read here.
        ConstructionManager.LaunchBuildArea(Scene.RoomDatas[type], _ => { });
        var anchors = Buttons(E_PoolEnum.Button_AnchorRoom);
        // The empty check proves the cancel sent every anchor back to its pool, so the next
        // Anchors or Build call starts from none.
        Host.Key(KeyCode.Escape);
        Assert.Empty(Buttons(E_PoolEnum.Button_AnchorRoom));
        return anchors;
    }

    /// <summary>Builds a room of that type by clicking the anchor at the cell, then runs its build steps.</summary>
    static Room Build(E_RoomType type, int x, int y)
    {
        Room built = null;
        // The callback hands back the new room once its anchor is clicked.
        ConstructionManager.LaunchBuildArea(Scene.RoomDatas[type], r => built = r);
        // Clicks the centre of cell (x, y), for example (12.5, 7.5) for (2, 1). If no anchor is
        // there, built stays null and the loop below throws. Otherwise each ExecuteRoomAction call
        // takes one build step until the room reports Completed.
        Host.Click(5 * x + 2.5f, 5 * y + 2.5f);
        while (built.CurrentState != E_RoomState.Completed) built.ExecuteRoomAction();
        return built;
    }

    /// <summary>The debug button's Wood item, dragged from its dispatcher to a point (not as a double click).</summary>
    static ResourceItem DragWood(float x, float y)
    {
        // Waiting 0.6 s first keeps this press and drag from being read as a double click with the
        // previous click.
        Engine.Run(0.6f);
        Host.Press("DebugResourceButton");
        var item = Engine.Find("DebugDispatcher").GetComponentInChildren<ResourceItem>();
        // The drag starts at (-15, 5), the dispatcher's point where its item waits. The item is
        // returned so callers can check where it ended: in a store's slot, or back in the
        // dispatcher.
        Host.Drag(-15, 5, x, y);
        return item;
    }

    // ---------------------------------------------------------------- the jobs

    [Fact]
    public void J6_HoveringARoom_ShowsItsPage_InTheBookAndTheRoomPanel_MovingOffHidesIt()
    {
        Play();
        var book = Engine.Find("Book").GetComponent<UI_Description>();
        var info = Engine.Find("RoomInfo").GetComponent<UI_RoomInfo>();
        Host.Point(22.5f, 2.5f); // the completed Lighthouse, storing Food
        // The book's renderer is the page itself, and it is active while a room is under the
        // pointer.
        Assert.True(Ui(book, "m_BookRenderer").activeSelf);
        Assert.Equal("Lighthouse", UiText(book, "m_Room_Name"));
        Assert.Equal(("LighthouseIcon", "VillageLogo"), (UiSprite(book, "m_Room_Type"), UiSprite(book, "m_Room_SurvivalWay")));
        Assert.Equal("Food", UiSprite(book, "m_Room_Cost"));
        var full = new[] { true, true, true, false, false }; // three life points of three
        Assert.Equal(full, Points(book, "m_lifePointsLine"));
        Assert.Equal(full, Points(book, "m_lifePoints"));
        Assert.Equal(new[] { true, false, false }, Points(book, "m_upgradePoints"));
        Assert.Equal("Lighthouse", UiText(info, "m_Room_Name"));
        // A completed room has no build steps, so that field is hidden.
        Assert.False(Ui(book, "m_Room_Buildstep").activeSelf);

        Host.Point(17.5f, 2.5f); // the Hangar, building: its cost and the steps left
        Assert.Equal("Hangar", UiText(book, "m_Room_Name"));
        Assert.Equal(("Wood", "1"), (UiSprite(book, "m_Room_BuildCost"), UiText(book, "m_Room_Buildstep")));
        // A room still building has no life points yet, so all five point flags are off.
        Assert.Equal(new bool[5], Points(book, "m_lifePoints"));
        Assert.Equal(("Hangar", "1"), (UiText(info, "m_Room_Name"), UiText(info, "m_Room_Buildstep")));

        // This is cell (2, 4). The book and the room panel both hide here, so no room is under it.
        Host.Point(12.5f, 20f);
        Assert.False(Ui(book, "m_BookRenderer").activeSelf);
        Assert.False(Ui(info, "m_Page").activeSelf);
    }

    [Fact]
    public void J13_DraggingAnItem_HighlightsTheStoresThatTakeIt_AndDropsItInAFreeSlot()
    {
        Play();
        // Passing a day completes the Hangar, so it can take the item.
        PassDay();
        Host.Press("DebugResourceButton");
        var item = Engine.Find("DebugDispatcher").GetComponentInChildren<ResourceItem>();
        Assert.Equal("WoodItem", item.GetComponent<SpriteRenderer>().sprite.name);
        Host.Point(-15, 5);
        // Pressing the left button over the dispatcher's item and stepping one frame hands control
        // to the drag controller.
        Input.SetMouseButton(0, true);
        Engine.Step();
        Assert.IsType<DragAndDropController>(Controller.m_CurrentController);
        Assert.Equal(1, Part(Room(E_RoomType.Hangar), "StorageFX").transform.childCount); // the Hangar takes Wood
        Assert.Equal(0, Part(Room(E_RoomType.Lighthouse), "StorageFX").transform.childCount); // the Lighthouse takes Food
        Host.Point(17.5f, 2.5f);
        // The item follows the pointer: its x matches 17.5 to one decimal place.
        Assert.Equal(17.5f, item.transform.position.x, 1);
        Input.SetMouseButton(0, false);
        // Two frames after the release, the drop has been handled and the classic controller is
        // back.
        Engine.Step();
        Engine.Step();

        Assert.IsType<ClassicController>(Controller.m_CurrentController);
        Assert.Equal("Slot1", item.transform.parent.name);
        // The highlights are switched off rather than removed, so none of the StorageFX children
        // is still active.
        Assert.Equal(0, Part(Room(E_RoomType.Hangar), "StorageFX").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
    }

    [Fact]
    public void J14_AStoreTakesOnlyItsType_OnlyOnceCompleted_AndShowsItsStock_TheHudCountsPerType()
    {
        Play();
        Assert.Equal("0", HudStock(E_ResourceType.Wood));
        var item = DragWood(17.5f, 2.5f); // the Hangar is still building
        // A refused item returns to the dispatcher, both as its parent and to its exact point.
        Assert.Equal("DebugDispatcher", item.transform.parent.name);
        Assert.Equal(new Vector3(-15, 5, 0), item.transform.position);
        // This pause keeps the next drag from being read as a double click.
        Engine.Run(0.6f);
        Host.Drag(-15, 5, 22.5f, 2.5f); // the Lighthouse stores Food only
        Assert.Equal("DebugDispatcher", item.transform.parent.name);
        Assert.Equal(0, Store(E_RoomType.Lighthouse).CurrentStock);

        // A store that is still building hides its stock counter.
        Assert.False(Shown(Store(E_RoomType.Hangar), "StockCurrent"));
        PassDay();
        Host.Drag(-15, 5, 17.5f, 2.5f);
        var hangar = Store(E_RoomType.Hangar);
        // Three levels up from the item is the Hangar itself: the item sits in a slot nested
        // inside the room.
        Assert.Same(hangar.transform, item.transform.parent.parent.parent);
        // The item fills one of the Hangar's three slots.
        Assert.Equal(("1", "3"), (Part(hangar, "StockCurrent").GetComponent<Text>().text, Part(hangar, "StockMax").GetComponent<Text>().text));
        Assert.True(Shown(hangar, "Shelves"));
        // The HUD counts per type: Wood goes to 1 and Food stays at 0.
        Assert.Equal(("1", "0"), (HudStock(E_ResourceType.Wood), HudStock(E_ResourceType.Food)));
        DragWood(17.5f, 2.5f);
        // A second Wood item raises both the Hangar's counter and the HUD to 2.
        Assert.Equal(("2", "2"), (Part(hangar, "StockCurrent").GetComponent<Text>().text, HudStock(E_ResourceType.Wood)));
    }

    [Fact]
    public void J15_ClickingDebris_StoresItsResourceInAHangarWithAFreeSlot_AndRemovesTheDebris()
    {
        Play();
        PassDay();
        Engine.Find("Village").AddComponent<Com.Diluvian.Villages.Village>(); // a duplicate goes at once
        // One frame lets the duplicate Village go before the hits.
        Engine.Step();
        var kitchen = Room(E_RoomType.Kitchen);
        kitchen.HitRoom();
        kitchen.HitRoom(); // as the wave hits it: a completed room leaves debris
        // Cell (2, 0) is now held by the debris instead of the Kitchen.
        var debris = Assert.IsType<DebrisRoom>(Cell(2, 0));
        Host.Click(12.5f, 2.5f);

        Assert.False(debris.gameObject.activeInHierarchy);
        Assert.Null(Cell(2, 0));
        var hangar = Store(E_RoomType.Hangar);
        // Single throws unless the Hangar holds exactly one occupant, which is the debris's Wood.
        var item = Assert.Single(hangar.Occupants).GetComponent<ResourceItem>();
        Assert.Equal(("WoodItem", "1"), (item.GetComponent<SpriteRenderer>().sprite.name, HudStock(E_ResourceType.Wood)));
        Assert.InRange(item.transform.position.x, 10, 15); // it flies from the debris to its slot
        // 3.1 s lets the flight finish.
        Engine.Run(3.1f);
        // The item ends exactly at the first slot.
        Assert.Equal(Part(hangar, "Slot1").transform.position, item.transform.position);
    }

    // ---------------------------------------------------------------- the rules

    [Fact]
    public void Anchors_ShowOnlyWhereTheRoomFitsInsideTheGrid_OnTheGroundOrAbove_ARoom()
    {
        Play();
        PassDay();
        // A one-cell Lodgment gets ground anchors at (1, 0) and (6, 0), either side of the
        // starting rooms at x 2-5, and one on top of each of those four rooms at y 1. The Workshop
        // below loses (1, 0) because its second cell, (2, 0), belongs to the Kitchen.
        Assert.Equal(Cells((1, 0), (2, 1), (3, 1), (4, 1), (5, 1), (6, 0)), Anchors(E_RoomType.Lodgment));
        Assert.Equal(Cells((2, 1), (3, 1), (4, 1), (5, 1), (6, 0)), Anchors(E_RoomType.Workshop)); // two cells wide
        // A Kitchen at (2, 1) adds an anchor above it at (2, 2), but none beside it in the air.
        Build(E_RoomType.Kitchen, 2, 1);
        var anchors = Anchors(E_RoomType.Lodgment);
        Assert.Contains(new Vector2Int(2, 2), anchors);
        Assert.DoesNotContain(new Vector2Int(1, 1), anchors); // nothing under it
        // The Workshop fills (6, 0) and (7, 0), which leaves (8, 0), the grid's last column.
        Build(E_RoomType.Workshop, 6, 0);
        Assert.Contains(new Vector2Int(8, 0), Anchors(E_RoomType.Lodgment));
        Assert.DoesNotContain(new Vector2Int(8, 0), Anchors(E_RoomType.Workshop)); // its second cell is off the grid
    }

    [Fact]
    public void Upgrade_ButtonOnRoomsOfTheTypeWithALevelLeft_ItsStepsShowTheNextLevel_AndGiveOneLife()
    {
        Play();
        PassDay();
        var kitchen = Room(E_RoomType.Kitchen);
        // One hit takes the Kitchen from two lives to one, so each upgrade's added life shows: 2
        // after level 1, 3 after level 2.
        kitchen.HitRoom();
        for (int level = 1; level <= 2; level++)
        {
            Room chosen = null;
            ConstructionManager.LaunchUpgradeArea(Scene.RoomDatas[E_RoomType.Kitchen], r => chosen = r);
            // Only the Kitchen, at (2, 0), gets an upgrade button.
            Assert.Equal(Cells((2, 0)), Buttons(E_PoolEnum.Button_UpgradeRoom));
            Host.Click(12.5f, 2.5f);
            Assert.Same(kitchen, chosen);
            Assert.Empty(Buttons(E_PoolEnum.Button_UpgradeRoom));
            // The first step leaves the room Upgrading, and the second completes the level.
            kitchen.ExecuteRoomAction();
            Assert.Equal(E_RoomState.Upgrading, kitchen.CurrentState);
            Host.Point(12.5f, 2.5f); // its panel shows the build steps, not the work
            var info = Engine.Find("RoomInfo").GetComponent<UI_RoomInfo>();
            Assert.Equal((true, false, false), (Ui(info, "m_Room_Buildstep").activeSelf, Ui(info, "m_Room_Yield").activeSelf, Ui(info, "m_Room_Cost").activeSelf));
            kitchen.ExecuteRoomAction();
            Assert.Equal((E_RoomState.Completed, level, level + 1), (kitchen.CurrentState, kitchen.CurrentUpgradeIndex, kitchen.LifePoints));
            // At level 1 only Level1 is shown, and at level 2 neither Level0 nor Level1 is.
            Assert.Equal(new[] { 0, 1 }.Select(i => i == level), new[] { 0, 1 }.Select(i => Shown(kitchen, "Level" + i))); // the last level has no visual
        }
        // A null callback is enough here, because no button appears to be clicked.
        ConstructionManager.LaunchUpgradeArea(Scene.RoomDatas[E_RoomType.Kitchen], null);
        Assert.Empty(Buttons(E_PoolEnum.Button_UpgradeRoom)); // no level left
    }

    [Fact]
    public void Repair_ButtonOnDamagedRoomsOfTheType_ItsStepsGiveOneLife()
    {
        Play();
        PassDay();
        var hangar = Room(E_RoomType.Hangar);
        ConstructionManager.LaunchRepairArea(Scene.RoomDatas[E_RoomType.Hangar], _ => { });
        Assert.Empty(Buttons(E_PoolEnum.Button_RepairRoom)); // full life
        Host.Key(KeyCode.Escape);
        // One hit takes the Hangar from three lives to two.
        hangar.HitRoom();
        Room chosen = null;
        ConstructionManager.LaunchRepairArea(Scene.RoomDatas[E_RoomType.Hangar], r => chosen = r);
        Assert.Equal(Cells((3, 0)), Buttons(E_PoolEnum.Button_RepairRoom));
        Host.Click(17.5f, 2.5f);
        // Clicking starts the repair without giving back the life yet, so it stays at 2.
        Assert.Equal((E_RoomState.Repairing, 2), (chosen.CurrentState, hangar.LifePoints));
        hangar.ExecuteRoomAction();
        Assert.Equal(E_RoomState.Repairing, hangar.CurrentState);
        // The second step completes the repair and adds the life back, giving 3.
        hangar.ExecuteRoomAction();
        Assert.Equal((E_RoomState.Completed, 3), (hangar.CurrentState, hangar.LifePoints));
    }

    [Fact]
    public void Work_ButtonOnCompletedRoomsOfTheTypeWithAFreeWorkplace_NoneForRoomsWithoutOne()
    {
        Play();
        ConstructionManager.LaunchWorkArea(Scene.RoomDatas[E_RoomType.Kitchen], _ => { });
        Assert.Empty(Buttons(E_PoolEnum.Button_WorkRoom)); // still building
        Host.Key(KeyCode.Escape);
        PassDay();
        // A Lodgment gets no work button even once completed.
        ConstructionManager.LaunchWorkArea(Scene.RoomDatas[E_RoomType.Lodgment], _ => { });
        Assert.Empty(Buttons(E_PoolEnum.Button_WorkRoom));
        Host.Key(KeyCode.Escape);
        Room chosen = null;
        ConstructionManager.LaunchWorkArea(Scene.RoomDatas[E_RoomType.Kitchen], r => chosen = r);
        Assert.Equal(Cells((2, 0)), Buttons(E_PoolEnum.Button_WorkRoom));
        Host.Click(12.5f, 2.5f);
        Assert.Same(Room(E_RoomType.Kitchen), chosen);
        // Picking a room hands control back to the classic controller.
        Assert.IsType<ClassicController>(Controller.m_CurrentController);
    }

    [Fact]
    public void Hit_LosesALife_AtZeroTheRoomGoes_FreeingItsCells_NeighboursRecompute_OnlyACompletedOneLeavesDebris()
    {
        Play();
        var hangar = Room(E_RoomType.Hangar);
        var lighthouse = Room(E_RoomType.Lighthouse);
        Assert.False(Part(lighthouse, "RoofLeft").activeSelf); // the Hangar beside it
        hangar.HitRoom(); // building: no life yet
        Assert.False(hangar.gameObject.activeInHierarchy);
        Assert.Null(Cell(3, 0));
        // With the Hangar's cell (3, 0) free, the Lighthouse's left roof now shows.
        Assert.True(Part(lighthouse, "RoofLeft").activeSelf);

        lighthouse.HitRoom();
        lighthouse.HitRoom();
        // The Lighthouse starts with three lives, so two hits leave it at one and still on (4, 0).
        Assert.Equal(1, lighthouse.LifePoints);
        Assert.Same(lighthouse, Cell(4, 0));
        lighthouse.HitRoom();
        var debris = Assert.IsType<DebrisRoom>(Cell(4, 0));
        // The debris stands at 5 × 4 = 20, the origin of cell (4, 0), and is tagged Room like a
        // room.
        Assert.Equal((new Vector3(20, 0, 0), "Room"), (debris.transform.position, debris.tag));
        Assert.True(Part(Room(E_RoomType.Lodgment), "RoofLeft").activeSelf); // debris counts as empty
        debris.HitRoom();
        Assert.Same(debris, Cell(4, 0)); // debris takes no hits
    }

    [Fact]
    public void Hit_ARoomDestroyedWhileBuilding_TakesNoBuildStepAtTheDayEnd()
    {
        Play();
        var hangar = Room(E_RoomType.Hangar);
        hangar.HitRoom();
        PassDay();
        // State None and an inactive object show that the day's end gave the destroyed room no
        // build step.
        Assert.Equal((E_RoomState.None, false), (hangar.CurrentState, hangar.gameObject.activeSelf));
        Assert.Null(Cell(3, 0));
    }

    [Fact]
    public void Scraps_ShowOnlyOnASideWithoutANeighbour_DebrisHidesThem()
    {
        Play();
        PassDay();
        // Nothing stands at (1, 0), so the Kitchen's left scrap shows.
        Assert.True(Shown(Room(E_RoomType.Kitchen), "ScrapLeft"));
        Assert.False(Shown(Room(E_RoomType.Hangar), "ScrapLeft")); // the Kitchen touches it
        Assert.False(Shown(Room(E_RoomType.Hangar), "ScrapRight"));

        Room built = null;
        ConstructionManager.LaunchBuildArea(Scene.RoomDatas[E_RoomType.Lodgment], r => built = r);
        // This clicks the anchor at (6, 0), beside the starting Lodgment at (5, 0).
        Host.Click(32.5f, 2.5f);
        var lodgment = Cell(5, 0);
        // Two hits turn the completed Lodgment into debris.
        lodgment.HitRoom();
        lodgment.HitRoom();
        Assert.IsType<DebrisRoom>(Cell(5, 0));
        built.ExecuteRoomAction(); // completed beside the debris
        // The debris on the left hides the new room's left scrap, while its empty right side keeps
        // the right one.
        Assert.True(!Shown(built, "ScrapLeft") && Shown(built, "ScrapRight"));
    }

    [Fact]
    public void Bridges_SpanAnEmptyCellBetweenRoomsOfAFloor_OnlyOverNothing()
    {
        Play();
        PassDay();
        // Four Lodgments at x 2 and x 4 on floors 1 and 2 leave cells (3, 1) and (3, 2) empty
        // between them.
        foreach (var (x, y) in new[] { (2, 1), (2, 2), (4, 1), (4, 2) }) Build(E_RoomType.Lodgment, x, y);
        // Pool holders follow E_PoolEnum order, so the enum value is the child index of the bridge
        // holder.
        var bridges = PoolManager.Instance.transform.GetChild((int)E_PoolEnum.Bridge).Cast<Transform>().Where(t => t.gameObject.activeSelf);
        // The single bridge at (15, 10, 0) is the origin of cell (3, 2), while (3, 1) sits on the
        // Hangar.
        Assert.Equal(new[] { new Vector3(15, 10, 0) }, bridges.Select(t => t.position)); // none over the Hangar at (3, 0)
    }

    [Fact]
    public void RecycledDebris_CoversOnlyTheCellsOfItsNewRoom()
    {
        Play();
        PassDay();
        // The Workshop covers (6, 0) and (7, 0).
        var workshop = Build(E_RoomType.Workshop, 6, 0);
        workshop.HitRoom();
        workshop.HitRoom();
        // This pause keeps the collecting click from pairing with the last click into a double
        // click.
        Engine.Run(0.6f);
        Host.Click(32.5f, 2.5f); // collected: the two-cell debris goes back to the pool
        Assert.Null(Cell(6, 0));
        foreach (var type in new[] { E_RoomType.Kitchen, E_RoomType.Hangar, E_RoomType.Lighthouse }) // the pool's other two debris first
            for (var room = Room(type); room.gameObject.activeSelf;) room.HitRoom();
        // The Lighthouse at (4, 0) goes last, so its debris is the recycled two-cell one.
        Assert.IsType<DebrisRoom>(Cell(4, 0));
        // The Lodgment still fills (5, 0), so the recycled debris covers only the single cell of
        // the destroyed Lighthouse.
        Assert.Same(Room(E_RoomType.Lodgment), Cell(5, 0));
    }

    [Fact]
    public void Stores_TheLighthouseTakesItsTypeWhateverItsState_AHangarNothingWhileUpgrading_NoFreeSlotNothingCollected()
    {
        Play();
        PassDay();
        // The pairs are each room type with the world x of its cell: Lighthouse at (4, 0), Hangar
        // at (3, 0).
        foreach (var (type, x) in new[] { (E_RoomType.Lighthouse, 22.5f), (E_RoomType.Hangar, 17.5f) })
        {
            ConstructionManager.LaunchUpgradeArea(Scene.RoomDatas[type], null);
            Host.Click(x, 2.5f);
            Assert.Equal(E_RoomState.Upgrading, Room(type).CurrentState);
        }
        var dispatcher = Engine.Find("DebugDispatcher").GetComponent<ResourceDispatcher>();
        // A Food item is put in the dispatcher directly, because the debug button only gives Wood.
        dispatcher.GiveResource(ResourcesManager.CreateResource(Scene.ResourceDatas[E_ResourceType.Food])); // as the debug button does
        Host.Drag(-15, 5, 22.5f, 2.5f);
        // The Lighthouse takes Food while Upgrading.
        Assert.Equal(("1", 1), (HudStock(E_ResourceType.Food), Store(E_RoomType.Lighthouse).CurrentStock));
        DragWood(17.5f, 2.5f);
        // The Hangar refuses Wood while Upgrading.
        Assert.Equal(0, Store(E_RoomType.Hangar).CurrentStock);

        // Two steps finish the Hangar's upgrade.
        for (int i = 0; i < 2; i++) Room(E_RoomType.Hangar).ExecuteRoomAction();
        Engine.Run(0.6f);
        Host.Drag(-15, 5, 17.5f, 2.5f); // the Wood item sent back
        // These two items plus the one dragged back fill all three slots.
        for (int i = 0; i < 2; i++) DragWood(17.5f, 2.5f);
        Assert.Equal(3, Store(E_RoomType.Hangar).CurrentStock); // full
        var kitchen = Room(E_RoomType.Kitchen);
        kitchen.HitRoom();
        kitchen.HitRoom();
        // The number of pooled item objects is taken before the click, to see whether the click
        // draws one.
        int items = PoolManager.Instance.transform.GetChild((int)E_PoolEnum.ResourceItem).childCount;
        Host.Click(12.5f, 2.5f);
        Assert.IsType<DebrisRoom>(Cell(2, 0));
        // Wood stays at 3 and the item pool is unchanged. With no free slot nothing is collected,
        // and the debris stays.
        Assert.Equal(("3", items), (HudStock(E_ResourceType.Wood), PoolManager.Instance.transform.GetChild((int)E_PoolEnum.ResourceItem).childCount));
    }

    [Fact]
    public void Drag_MovingStraightFromOneStoreOntoAnother_LeavesTheFirst_ReleasedOverOneThatRefusesTheItemGoesBack()
    {
        Play();
        PassDay();
        var item = DragWood(27.5f, 2.5f); // across the Hangar, released over the Lodgment
        // The Lodgment refuses Wood, so the item returns even though it crossed the Hangar, and
        // the HUD still reads 0.
        Assert.Equal(("DebugDispatcher", "0"), (item.transform.parent.name, HudStock(E_ResourceType.Wood)));
    }

    [Fact]
    public void Stores_ADestroyedStoreLosesItsStock_TheHudFollows()
    {
        Play();
        PassDay();
        var hangar = Store(E_RoomType.Hangar);
        // Three Wood items fill the Hangar.
        for (int i = 0; i < 3; i++) DragWood(17.5f, 2.5f);
        for (int i = 0; i < 3; i++) hangar.GetComponent<Room>().HitRoom(); // as the waves hit it
        Assert.IsType<DebrisRoom>(Cell(3, 0));
        // The destroyed store's stock and the HUD both drop from 3 to 0.
        Assert.Equal(("0", 0), (HudStock(E_ResourceType.Wood), hangar.CurrentStock));
    }

    [Theory]
    [InlineData(9, 5, false)]
    [InlineData(10, 6, false)]
    [InlineData(-1, -1, false)]
    public void Grid_IsNineByFiveCells_LookupsAndClearsAtOrPastItsEdgesGiveNothing(int x, int y, bool inside)
    {
        Play();
        // Columns run 0-8 and rows 0-4, so each case lies at or past an edge and is outside.
        Assert.Equal(inside, RoomManager.IsInsideGrid(x, y));
        // Clearing a cell off the grid must not throw, and looking it up gives null.
        RoomManager.CleanEmplacementFilled(1, x, y);
        Assert.Null(RoomManager.GetEmplacementFilled(1, x, y));
    }
}

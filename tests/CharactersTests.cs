// J3-J12, J20-J22 on the example scene, played with the player's input: exiles arriving, hosted, staying and
// leaving, their page and card, building, upgrading, repairing, working, trading, morale, their look, the
// vehicle; then the rules they rest on (day cycle, full camp, None granted at once, morale bounds, low morale,
// days shown at the spot).
using System.Linq;
using Anima2D;
using Com.Common.ActionHandling;
using Com.Diluvian.ActionHandling.Actors.Exileds;
using Com.Diluvian.ActionHandling.Actors.Exileds.Characters;
using Com.Diluvian.BuildingHandling;
using Com.Diluvian.CharacterHandling;
using Com.Diluvian.CharacterHandling.Actions;
using Com.Diluvian.DayCycleHandling;
using Com.Diluvian.EmplacementHandling;
using Com.Diluvian.EmplacementHandling.Actions;
using Com.Diluvian.ExiledHandling.Actions;
using Com.Diluvian.ExiledObjects;
using Com.Diluvian.ExiledObjects.ExiledCharacters;
using Com.Diluvian.MoraleHandling;
using Com.Diluvian.MoraleHandling.Actions;
using Com.Diluvian.MoraleHandling.Conditions;
using Com.Diluvian.ResourceHandling;
using Com.Diluvian.Rooms;
using Com.Diluvian.TradeHandling;
using Com.Diluvian.VehicleHandling;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts by reloading the scene through Play, and the assembly turns off parallel test
/// runs, so tests share the static engine, host, day cycle and controller without running at the
/// same time.
/// </summary>
public class CharactersTests
{
    /// <summary>
    /// Loads the example scene and makes any exception the game throws fail the test. The fixed
    /// seed pins the random draws, such as names and staying days. The second step lets the
    /// starting rooms appear. The half second of run time keeps the first click of a test from
    /// counting as a double click.
    /// </summary>
    static void Play(int seed = 1)
    {
        Scene.Load();
        // Must be set after Scene.Load and before the first step, so that errors in the first
        // frames already surface.
        Engine.ThrowExceptions = true;
        Random.InitState(seed);
        Engine.Step();
        Engine.Step(); // the starting rooms come one frame after the start
        Engine.Run(0.5f); // past the double-click time (a first click sooner counts as a double click)
    }

    /// <summary>
    /// Advances the day cycle by one part the way the player does, then runs 1.1 seconds of game
    /// time before anything else is pressed or read.
    /// </summary>
    static void NextPart()
    {
        Host.Press("DayButton");
        Engine.Run(1.1f);
    }

    /// <summary>
    /// Six parts make one day, so NextDays(2) presses the day button twelve times and lands on the
    /// same part two days later.
    /// </summary>
    static void NextDays(int days)
    {
        for (int i = 0; i < 6 * days; i++) NextPart();
    }

    /// <summary>
    /// Only exiles that are still active under "Characters" are listed, because inactive children
    /// are left out; a departed exile is moved under its pool object in any case.
    /// </summary>
    static CharacterActor[] Exiles => Engine.Find("Characters").GetComponentsInChildren<CharacterActor>();
    /// <summary>
    /// Searches inactive children too and returns the first part with that name; First throws if
    /// there is none. The cast goes through object because T may be any type, such as Text or
    /// Transform.
    /// </summary>
    static T Part<T>(Component root, string name) => root.GetComponentsInChildren<T>(true).First(c => ((Component)(object)c).name == name);
    static string Text(Component root, string name) => Part<Text>(root, name).text;
    /// <summary>
    /// Uses activeInHierarchy, so an object counts as hidden when it or any parent is switched off.
    /// </summary>
    static bool Shown(string name) => Engine.Find(name).activeInHierarchy;
    /// <summary>
    /// Gives null when the image has no sprite, so an assertion on an empty image fails on the name
    /// comparison rather than by throwing.
    /// </summary>
    static string Image(string name) => Engine.Find(name).GetComponent<Image>().sprite?.name;
    static CharacterSkinner Skin(CharacterActor e) => e.GetComponentInChildren<CharacterSkinner>();
    /// <summary>
    /// Rooms without data are skipped by the null check, and the result is in hierarchy order,
    /// which is why tests take [0] or pick a room by its position.
    /// </summary>
    static Room[] Rooms(E_RoomType type) => Engine.Find("Village").GetComponentsInChildren<Room>().Where(r => r.CurrentData?.GetRoomType() == type).ToArray();
    static Controller Mode => Controller.m_CurrentController;
    static Vector3 Pos(string name) => Engine.Find(name).transform.position;
    /// <summary>
    /// A spot counts as taken while its own "Occupied" child is switched on; activeSelf ignores
    /// whether the spot itself is shown.
    /// </summary>
    static bool Occupied(Component spot) => Part<Transform>(spot, "Occupied").gameObject.activeSelf;
    static bool Occupied(string spot) => Occupied(Engine.Find(spot).transform);

    /// <summary>Clicks a button of this exile's card, as the player does on the card shown above it.</summary>
    static void Press(CharacterActor e, string button)
    {
        // Runs the button's listeners and then one frame, so any reaction that waits for the next
        // frame has happened before the test reads the card.
        Part<Button>(e, button).onClick.Invoke();
        Engine.Step();
    }

    static void Select(CharacterActor e, string room)
    {
        // The card cycles through three rooms, so three presses of Next reach any of them. If the
        // room is not among them, the loop stops after three presses and the assertion fails.
        for (int i = 0; i < 3 && Text(e, "RoomName") != room; i++) Press(e, "Next");
        Assert.Equal(room, Text(e, "RoomName"));
    }

    /// <summary>Builds a Lodgment above the lighthouse with the first exile (anchor at cell (4, 1)).</summary>
    static CharacterActor StartBuilding()
    {
        // Build switches to the construction controller; the click at (22.5, 7.5) hits the anchor
        // button that J8 finds there, which places the room at (20, 5).
        var e = Exiles[0];
        Select(e, "Lodgment");
        Press(e, "Build");
        Host.Click(22.5f, 7.5f);
        return e;
    }

    static void BuildUntilCompleted(Room room)
    {
        // Allows at most six parts, one full day; a room that needs longer fails the assertion
        // instead of looping on.
        for (int i = 0; i < 6 && room.CurrentState != E_RoomState.Completed; i++) NextPart();
        Assert.Equal(E_RoomState.Completed, room.CurrentState);
    }

    // ---------------------------------------------------------------- jobs

    [Fact]
    public void J3_AnExileArrivesFromThePool()
    {
        Play();
        // With seed 1 the scene starts with exactly one exile, drawn from this ten-name pool with
        // three to seven staying days.
        var e = Assert.Single(Exiles);
        Assert.Contains(e.CurrentName, new[] { "Ada", "Bram", "Cleo", "Dov", "Elia", "Fenn", "Gale", "Hana", "Ivo", "Juno" });
        Assert.InRange(e.CurrentStayingDays, 3, 7);
        Assert.Equal(e.CurrentStayingDays.ToString(), Text(e, "StayingDuration"));
        Assert.Contains(e.CurrentOccupation.GetOccupationName(), new[] { "Cook", "Carpenter" });
        Assert.Equal(e.CurrentOccupation.GetPrimaryRoom().GetName(), Text(e, "RoomName"));
        // The skin is a clone of the species' skin object, and its body mesh is named after the
        // species as well.
        Assert.Equal("Skin_" + e.CurrentSpecies + "(Clone)", Skin(e).name);
        Assert.Equal(e.CurrentSpecies + "Body", Skin(e).GetComponentInChildren<SpriteMeshInstance>().spriteMesh.name);

        // Two more parts reach noon, when the second exile arrives.
        NextPart();
        NextPart();
        Assert.Equal(2, Exiles.Length); // a second one comes at noon
    }

    [Fact]
    public void J4_AnExileIsHostedAtTheCampThenLodged()
    {
        Play();
        var e = Exiles[0];
        // The first guest takes the first camp spot, which lights the fire and marks the spot as
        // taken.
        Assert.Equal(Pos("CampSpot1"), e.transform.position);
        Assert.True(Shown("Fire"));
        Assert.True(Occupied("CampSpot1"));
        // Pointing just above the camp spot brings up its days-left label, which shows the exile's
        // staying days.
        Host.Point(-13, 0.5f);
        Assert.True(Shown("DaysLeft"));
        Assert.Equal(e.CurrentStayingDays.ToString(), Engine.Find("DaysLeft").GetComponent<Text>().text);

        // The lodgment is completed at the end of day 1, after the day end's requests; at the next one the hosted
        // exiles lodge in it.
        NextDays(2);
        // NextDays(2) covers the lodgment's completion at the end of day 1 and the next day end,
        // when hosted exiles move into it.
        var lodged = Exiles.Where(x => x.IsLodged).ToArray();
        Assert.NotEmpty(lodged);
        var beds = Rooms(E_RoomType.Lodgment)[0].GetComponentsInChildren<Com.Diluvian.Rooms.Hosting.RoomComponents.LodgingEmplacement>();
        Assert.Contains(lodged[0].transform.position, beds.Select(b => b.transform.position));
        Assert.All(lodged, x => Assert.True(x.GetComponent<ExiledCharacter>().GetValue().IsLodged()));
        // Each lodged exile fills exactly one bed, so the count of occupied beds equals the count
        // of lodged exiles.
        Assert.Equal(lodged.Length, beds.Count(b => Occupied(b)));
    }

    [Fact]
    public void J5_StayingDaysDropEachDayThenTheExileLeaves()
    {
        Play();
        var e = Exiles[0];
        // The days are read before the cycle moves, so the card and the camp spot can be checked
        // against one day fewer.
        int days = e.CurrentStayingDays;
        NextDays(1);
        Assert.Equal(days - 1, e.CurrentStayingDays);
        Assert.Equal((days - 1).ToString(), Text(e, "StayingDuration"));
        Assert.Equal((days - 1).ToString(), Text(Engine.Find("CampSpot1").transform, "DaysLeft"));

        // Once the remaining days have passed the exile is switched off, moved under the exile
        // pool, stripped of morale, skin and emplacement, and no longer hosted.
        NextDays(days - 1);
        Assert.False(e.gameObject.activeSelf);
        Assert.Equal("PoolObject - Exiled", e.transform.parent.name);
        Assert.Null(e.GetComponent<MoraleRenderer>().CurrentMorale); // components off
        Assert.Null(e.GetComponentInChildren<CharacterSkinner>(true));  // skin given back
        Assert.Null(e.GetComponent<ExiledCharacter>().Emplacement);
        Assert.False(e.GetComponent<ExiledCharacter>().GetValue().IsHosted());

        // The other guests go too: the fire goes out with the last one.
        foreach (var other in Exiles.Where(x => x.GetComponent<ExiledCharacter>().GetValue().IsHosted()))
        {
            // The assertion runs before each departure, so the fire is checked to stay lit while
            // any guest remains, and to go out only after the last one.
            Assert.True(Shown("Fire"));
            other.GetComponent<ExiledCharacter>().Leave();
        }
        Assert.False(Shown("Fire"));
        Assert.All(new[] { "CampSpot1", "CampSpot2", "CampSpot3" }, s => Assert.False(Occupied(s)));
    }

    [Fact]
    public void J6_HoveringACharacterShowsItsPage()
    {
        Play();
        var e = Exiles[0];
        // Hovering just above the exile at the first camp spot opens the character page filled
        // from its data.
        Host.Point(-13, 2);
        Assert.True(Shown("Page_Character"));
        Assert.Equal(e.CurrentName, Engine.Find("Character_Name").GetComponent<Text>().text);
        Assert.Equal(e.CurrentSpecies + "Portrait", Image("Character_Picture"));
        Assert.Equal("VillageIcon", Image("Character_SurvivalWay"));
        Assert.Equal(e.CurrentStayingDays.ToString(), Engine.Find("Character_StayingDays").GetComponent<Text>().text);
        Assert.Equal("Hosted", Image("Character_LodgmentType"));
        Assert.Equal(e.CurrentSpecies.ToString(), Engine.Find("Character_SpeciesName").GetComponent<Text>().text);
        Assert.Equal("LodgmentIcon", Image("Character_SpeciesRoom"));
        Assert.Equal(e.CurrentOccupation.GetOccupationName(), Engine.Find("Character_OccupationName").GetComponent<Text>().text);
        Assert.Equal(e.CurrentOccupation.GetPrimaryRoom().GetName() + "Icon", Image("Character_PrimaryRoom"));
        Assert.Equal(e.CurrentOccupation.GetSecondaryRoom().GetName() + "Icon", Image("Character_SecondaryRoom"));
        Assert.False(Shown("Character_CurrentRoom"));
        // Pointing far from any character closes the book.
        Host.Point(-30, 30);
        Assert.False(Shown("BookRenderer"));

        // A builder's page shows its room and activity.
        StartBuilding();
        // Hovering two units above the builder's position, wherever the room placed it.
        Host.Point(e.transform.position.x, e.transform.position.y + 2);
        Assert.True(Shown("BookRenderer"));
        Assert.Equal("LodgmentIcon", Image("Character_CurrentRoom"));
        Assert.Equal("BuildingActivity", Image("Character_CurrentActivity"));

        // With the description component gone, hovering again must not throw;
        // Engine.ThrowExceptions would turn any error into a failure.
        Object.Destroy(Engine.Find("Book").GetComponent<Com.Diluvian.Construction.UIConstruction.UI_Description>()); // no page listens
        Host.Point(-30, 30);
        Host.Point(e.transform.position.x, e.transform.position.y + 2); // hovering still goes
    }

    [Fact]
    public void J7_TheCardCyclesThroughThreeRoomsAndCancelsItsOffer()
    {
        Play();
        var e = Exiles[0];
        Assert.True(Part<Transform>(e, "Card").gameObject.activeSelf);
        var rooms = new[] { e.CurrentOccupation.GetPrimaryRoom().GetName(), e.CurrentOccupation.GetSecondaryRoom().GetName(), "Lodgment" };
        // Starting on the primary room, Next gives secondary, then Lodgment, then wraps back to
        // the primary.
        foreach (var room in rooms.Skip(1).Append(rooms[0]))
        {
            Press(e, "Next");
            Assert.Equal(room, Text(e, "RoomName"));
            Assert.Equal(room + "Icon", Part<Image>(e, "RoomIcon").sprite.name);
        }
        // Previous from the primary room goes back to Lodgment, the last room of the cycle.
        Press(e, "Previous");
        Assert.Equal("Lodgment", Text(e, "RoomName"));

        // Placing a room cancels the offer: the card hides and its choice no longer reaches the builder.
        StartBuilding();
        Assert.False(Part<Transform>(e, "Card").gameObject.activeSelf);
        // Calling the card's build handler directly after the offer was cancelled must do nothing:
        // the mode stays classic and no anchor button appears.
        e.ButtonEvent_BuildRoom();
        Engine.Step();
        Assert.IsType<ClassicController>(Mode);
        Assert.False(Shown("Button_AnchorRoom(Clone)"));
    }

    [Fact]
    public void J8_BuildARoomFromTheCard()
    {
        Play();
        var e = Exiles[0];
        Select(e, "Lodgment");
        Press(e, "Build");
        Assert.IsType<ConstructionController>(Mode);
        Assert.True(Shown("BuildUI"));
        // Build on a Lodgment shows one anchor button at (22.5, 7.5), the same spot StartBuilding
        // clicks.
        Assert.Equal(new Vector3(22.5f, 7.5f, 0), Pos("Button_AnchorRoom(Clone)"));
        // Escape leaves construction mode and removes the anchor buttons without placing anything.
        Host.Key(KeyCode.Escape);
        Assert.IsType<ClassicController>(Mode);
        Assert.False(Shown("Button_AnchorRoom(Clone)"));

        Press(e, "Build");
        Host.Click(22.5f, 7.5f);
        // The room's transform sits at (20, 5), while the anchor button was at (22.5, 7.5).
        var room = Rooms(E_RoomType.Lodgment).Single(r => r.transform.position == new Vector3(20, 5, 0));
        Assert.Equal(E_RoomState.Building, room.CurrentState);
        Assert.True(Part<Transform>(room, "Step1").gameObject.activeSelf);
        Assert.Same(room, RoomManager.GetEmplacementFilled(1, 4, 1));
        Assert.False(Shown("Button_AnchorRoom(Clone)"));
        Assert.Equal(Part<Transform>(room, "BuildSpot1").position, e.transform.position);
        Assert.Equal("LodgmentHat", Skin(e).HatRenderer.spriteMesh.name);
        Assert.Equal("Build", Skin(e).Animator.LastTrigger);

        // Each NextPart is one build action and removes one step, so the loop runs exactly as many
        // parts as BuildStepLeft had at the start.
        for (int left = room.BuildStepLeft; left > 0; left--)
        {
            Assert.Equal(E_RoomState.Building, room.CurrentState);
            NextPart(); // a build action: one step, with its effect
            Assert.NotEmpty(Part<Transform>(room, "BuildFX").GetComponentsInChildren<ParticleSystem>());
        }
        Assert.Equal(E_RoomState.Completed, room.CurrentState);
        Assert.True(Part<Transform>(room, "Inside").gameObject.activeSelf && Part<Transform>(room, "Walls").gameObject.activeSelf);
        Assert.Equal(room.MaxLifePoint, room.LifePoints);
        Assert.Empty(room.GetComponent<BuildRenderer>().Occupants);
        // When the room is done, the builder goes back to its camp spot and its card is shown
        // again.
        Assert.Equal(Pos("CampSpot1"), e.transform.position);
        Assert.True(Part<Transform>(e, "Card").gameObject.activeSelf); // it offers its services again
    }

    [Fact]
    public void J9_UpgradeARoomFromTheCard()
    {
        Play();
        // After one day the starting lodgment is completed, so it can be upgraded; the exile is
        // the first one whose card is still offered.
        NextDays(1);
        var e = Exiles.First(x => Part<Transform>(x, "Card").gameObject.activeSelf);
        var room = Rooms(E_RoomType.Lodgment)[0];
        Select(e, "Lodgment");
        Press(e, "Upgrade");
        // The upgrade button sits at the room's center, and clicking there starts the upgrade with
        // this exile as a builder.
        Assert.Equal(room.CenterPosition, Pos("Button_UpgradeRoom(Clone)"));
        Host.Click(room.CenterPosition.x, room.CenterPosition.y);
        Assert.Equal(E_RoomState.Upgrading, room.CurrentState);
        Assert.Contains(e.GetComponent<Builder>(), room.GetComponent<BuildRenderer>().Occupants);
        int life = room.LifePoints;
        BuildUntilCompleted(room);
        Assert.True(Part<Transform>(room, "Level1").gameObject.activeSelf);
        Assert.False(Part<Transform>(room, "Level0").gameObject.activeSelf);
        // Upgrading raises the level shown from Level0 to Level1 and the life points by one, for
        // example from 3 to 4.
        Assert.Equal(life + 1, room.LifePoints);
    }

    [Fact]
    public void J10_RepairARoomFromTheCard()
    {
        Play();
        NextDays(1);
        var e = Exiles.First(x => Part<Transform>(x, "Card").gameObject.activeSelf);
        var room = Rooms(E_RoomType.Lodgment)[0];
        // HitRoom takes life points away, which makes the room repairable; the repair then brings
        // them back to MaxLifePoint.
        room.HitRoom(); // a wave hit it
        Select(e, "Lodgment");
        Press(e, "Repair");
        Host.Click(room.CenterPosition.x, room.CenterPosition.y);
        Assert.Equal(E_RoomState.Repairing, room.CurrentState);
        BuildUntilCompleted(room);
        Assert.Equal(room.MaxLifePoint, room.LifePoints);
    }

    [Fact]
    public void J11_WorkInAKitchen()
    {
        Play();
        NextDays(1); // the kitchen is completed
        var e = Exiles.First(x => Part<Transform>(x, "Card").gameObject.activeSelf);
        Select(e, "Kitchen");
        Press(e, "Work");
        // The click at (12.5, 2.5) hits the kitchen's work button, which sends the exile to the
        // first work spot and hides its card.
        Host.Click(12.5f, 2.5f);
        Assert.False(Part<Transform>(e, "Card").gameObject.activeSelf);
        Assert.Equal(Pos("WorkSpot1"), e.transform.position);
        Assert.Equal("KitchenHat", Skin(e).HatRenderer.spriteMesh.name);
        Assert.Equal("Work", Skin(e).Animator.LastTrigger);
        Assert.Equal("Character_Inside", Skin(e).GetComponent<SortingGroup>().sortingLayerName);

        // The next part asks for Food through the exile's resource dispatcher.
        NextPart(); // the occupation asks for food (the yield's level is 1)
        var dispatcher = e.GetComponentInChildren<ResourceDispatcher>();
        Assert.True(dispatcher.gameObject.activeSelf);
        Assert.Equal("Food", dispatcher.GetComponent<SpriteRenderer>().sprite.name);
        // The debug Food source makes an item that the drag from (-15, 10) carries onto the
        // dispatcher.
        Host.Press("DebugFoodButton"); // the scene's Food source
        var food = Engine.Find("DebugFoodDispatcher").GetComponentInChildren<ResourceItem>();
        Host.Drag(-15, 10, dispatcher.transform.position.x, dispatcher.transform.position.y);
        Assert.False(food.gameObject.activeSelf); // consumed
        Assert.True(dispatcher.gameObject.activeSelf);
        // The delivered food is used up and a new item of the yield takes its place in the
        // dispatcher.
        var yield = Assert.IsType<ResourceItem>(dispatcher.Occupant);
        Assert.NotSame(food, yield);
        Assert.Equal(E_ResourceType.Food, yield.GetValue().GetResourceType());

        // The half second keeps the next press from counting as a double click on the dispatcher.
        Engine.Run(0.5f);
        // Dropping the yield at (22.5, 2.5) puts it in the lighthouse room, which frees the
        // dispatcher and ends the ask.
        Host.Drag(dispatcher.transform.position.x, dispatcher.transform.position.y, 22.5f, 2.5f); // to the lighthouse
        Assert.Same(Rooms(E_RoomType.Lighthouse)[0], yield.GetComponentInParent<Room>());
        Assert.False(dispatcher.gameObject.activeSelf);
        Assert.False(e.GetComponent<Trader>().IsAsking);

        NextPart(); // it asks again; leaving stops the occupation, whose stop actions cancel the ask
        Assert.True(e.GetComponent<Trader>().IsAsking);
        // Leaving stops the occupation; its stop actions cancel the pending ask and free the
        // kitchen's work spot.
        e.GetComponent<ExiledCharacter>().Leave();
        Assert.False(dispatcher.gameObject.activeSelf);
        Assert.Empty(Rooms(E_RoomType.Kitchen)[0].GetComponent<Com.Diluvian.Rooms.Working.Workplace>().Occupants);
    }

    [Fact]
    public void J12_TradeTheBuildersMaterial()
    {
        Play();
        // Placing a Lodgment makes the builder ask for the room's material, Wood, through its
        // dispatcher.
        var e = StartBuilding(); // the builder asks for the room's material
        var dispatcher = e.GetComponentInChildren<ResourceDispatcher>();
        Assert.True(dispatcher.gameObject.activeSelf);
        Assert.Equal("Wood", dispatcher.GetComponent<SpriteRenderer>().sprite.name);

        Host.Press("DebugResourceButton");
        var wood = Engine.Find("DebugDispatcher").GetComponentInChildren<ResourceItem>();
        // Dropping the debug Wood on the dispatcher grants the ask: the item becomes the
        // dispatcher's occupant and is hidden, and the granted actions show a happy emote.
        Host.Drag(wood.transform.position.x, wood.transform.position.y, dispatcher.transform.position.x, dispatcher.transform.position.y);
        Assert.False(dispatcher.gameObject.activeSelf);
        Assert.Same(wood, dispatcher.Occupant);
        Assert.False(wood.gameObject.activeInHierarchy);
        Assert.Equal("HappyEmote", Part<SpriteRenderer>(e, "Emote").sprite.name); // granted actions
    }

    [Fact]
    public void J20_MoraleGoesOneStepWithinSadAndHappyWithItsEmote()
    {
        Play();
        var e = Exiles[0];
        var morale = e.GetComponent<MoraleRenderer>();
        // Each lowering moves morale one step and stops at Sad, so the third one repeats Sad;
        // every change plays the emote.
        var expected = new[] { E_MoraleState.Neutral, E_MoraleState.Sad, E_MoraleState.Sad };
        foreach (var state in expected)
        {
            Alter(false).DoAction(e);
            Assert.Equal(state, morale.CurrentMorale.GetMorale());
            Assert.Equal(state + "Emote", Part<SpriteRenderer>(e, "Emote").sprite.name);
            Assert.Equal("DoEmote", e.GetComponent<Animator>().CurrentState);
        }
        // Raising goes back the same way and stops at Happy.
        foreach (var state in new[] { E_MoraleState.Neutral, E_MoraleState.Happy, E_MoraleState.Happy })
        {
            Alter(true).DoAction(e);
            Assert.Equal(state, morale.CurrentMorale.GetMorale());
        }
        // After 1.1 seconds the emote's clip has ended and the animator is switched off.
        Engine.Run(1.1f);
        Assert.False(e.GetComponent<Animator>().enabled); // the emote's clip ended
    }

    [Fact]
    public void J21_StatesGoToAndReleasedSkins()
    {
        Play();
        var e = Exiles[0];
        var skin = Skin(e);
        // A hosted exile at the camp sits, and its skin draws on the outside sorting layer.
        Assert.Equal("Sit", skin.Animator.LastTrigger);
        Assert.Equal("Character_Outside", skin.GetComponent<SortingGroup>().sortingLayerName);
        var build = Action<SO_SetCharacterState>("m_State", E_CharacterState.Build);
        build.DoAction(e);
        Assert.Equal("Build", skin.Animator.LastTrigger);
        // A marker trigger shows whether the second build action fires again; it does not, because
        // the state is already Build.
        skin.Animator.SetTrigger("-");
        build.DoAction(e);
        Assert.Equal("-", skin.Animator.LastTrigger); // no change, no trigger
        // Setting the species again gives a fresh skin that starts idle, so the same build action
        // fires its trigger once more.
        e.GetComponent<CharacterRenderer>().SetSpecies(e.CurrentSpecies); // a new skin starts idle
        skin = Skin(e);
        build.DoAction(e);
        Assert.Equal("Build", skin.Animator.LastTrigger);

        // With no working spot to go to, the false branch runs and sets Walk, and the exile stays
        // at the first camp spot.
        var toWork = Action<SO_TryGoToEmplacement>("m_DestinationType", E_EmplacementType.Working, "m_OnTrueActions", new SO_ActionHandler[0],
            "m_OnFalseActions", new SO_ActionHandler[] { Action<SO_SetCharacterState>("m_State", E_CharacterState.Walk) });
        toWork.DoAction(e);
        Assert.Equal("Walk", skin.Animator.LastTrigger);
        Assert.Equal(Pos("CampSpot1"), e.transform.position);

        StartBuilding();
        Assert.Equal("LodgmentHat", skin.HatRenderer.spriteMesh.name);
        // Leaving returns the skin to its species pool, switched off, with the hat mesh cleared.
        e.GetComponent<ExiledCharacter>().Leave();
        Assert.False(skin.gameObject.activeSelf);
        Assert.Equal("PoolObject - Skin_" + e.CurrentSpecies, skin.transform.parent.name);
        Assert.Null(skin.HatRenderer.spriteMesh);
    }

    [Fact]
    public void J22_AVehicleArrivingAtDusk_FillsItsSeats_WithPassengersStayingAsLongAsIt()
    {
        Play();
        // Four parts from the start reach Dusk, when the vehicle arrives.
        for (int i = 0; i < 4; i++) NextPart(); // Dusk
        var vehicle = Engine.Find("Characters").GetComponentInChildren<Vehicle>();
        var days = vehicle.GetComponent<ExiledObject>().GetValue().GetStayingDays();
        Assert.All(new[] { "Seat1", "Seat2", "Seat3" }, s => Assert.True(Occupied(Part<Transform>(vehicle, s))));
        var passengers = vehicle.Occupants.Select(o => o.GetComponent<CharacterActor>()).ToArray();
        Assert.Equal(3, passengers.Length);
        // Every passenger gets the vehicle's staying days.
        Assert.All(passengers, p => Assert.Equal(days, p.GetComponent<ExiledCharacter>().GetValue().GetStayingDays()));
        // On the next part the passengers sit on Seat1 to Seat3, in the same order as the
        // vehicle's occupants.
        NextPart(); // they take their seats
        Assert.Equal(new[] { "Seat1", "Seat2", "Seat3" }.Select(s => Part<Transform>(vehicle, s).position), passengers.Select(p => p.transform.position));
        Assert.All(passengers, p => Assert.Equal("Sit", Skin(p).Animator.LastTrigger));
    }

    // ---------------------------------------------------------------- rules

    static T Action<T>(params object[] fields) where T : ScriptableObject
    {
        // Creates the scriptable object and sets its fields from name and value pairs, such as
        // ("m_State", E_CharacterState.Build); an odd number of arguments throws when the last
        // value is read.
        var action = ScriptableObject.CreateInstance<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.SetField(action, (string)fields[i], fields[i + 1]);
        return action;
    }

    /// <summary>
    /// An alteration type of 1 raises morale and 0 lowers it.
    /// </summary>
    static SO_AlterMorale Alter(bool raise) => Action<SO_AlterMorale>("m_AlterationType", raise ? 1 : 0);

    [Fact]
    public void AfterNightTheDayEndsThenANewDayStartsAtDawn()
    {
        Play();
        // The handlers are added only once the cycle has reached Dusk, so the log holds only the
        // two parts that follow.
        for (int i = 0; i < 4; i++) NextPart();
        var log = new System.Collections.Generic.List<string>();
        DayCycle.OnExitDayPart += p => log.Add("exit " + p);
        DayCycle.OnDayEnd += () => log.Add("end");
        DayCycle.OnDayStart += () => log.Add("start");
        DayCycle.OnEnterDayPart += p => log.Add("enter " + p);
        NextPart();
        Assert.Equal(new[] { "exit Dusk", "enter Night" }, log);
        log.Clear();
        NextPart();
        // Leaving Night ends the day and starts the next one before Dawn is entered, and the day
        // counter becomes 2.
        Assert.Equal(new[] { "exit Night", "end", "start", "enter Dawn" }, log);
        Assert.Equal(2, DayCycle.CurrentDay);
        Assert.Equal(E_DayPart.Dawn, DayCycle.CurrentDayPart);
    }

    [Fact]
    public void WithTheCampFullAnArrivingExileLeavesAtOnce()
    {
        Play();
        // One day plus two parts reaches noon of day 2, when the fourth exile arrives.
        NextDays(1);
        NextPart();
        NextPart(); // the fourth arrives at noon of day 2
        Assert.Equal(3, Exiles.Length);
        Assert.All(new[] { "CampSpot1", "CampSpot2", "CampSpot3" }, s => Assert.True(Occupied(s)));
        // Of the inactive exiles in the pool, exactly one has a name: the one that arrived, found
        // the three camp spots full, and was sent away without a skin.
        var pooled = Engine.Find("PoolObject - Exiled").GetComponentsInChildren<CharacterActor>(true).Where(a => !a.gameObject.activeSelf).ToArray();
        var gone = Assert.Single(pooled, a => a.CurrentName != null);
        Assert.False(gone.GetComponent<ExiledCharacter>().GetValue().IsHosted());
        Assert.Null(gone.GetComponentInChildren<CharacterSkinner>(true));
    }

    [Theory]
    [InlineData(E_ResourceType.None, true)]
    [InlineData(E_ResourceType.Wood, false)]
    public void ATraderGrantsNoneAtOnceAndAsksForAnythingElse(E_ResourceType request, bool granted)
    {
        Play();
        var e = Exiles[0];
        var trader = e.GetComponent<Trader>();
        bool called = false;
        // A request for None calls the grant callback at once, with no ask left; any other
        // resource leaves an open ask and no call.
        trader.RequestResource(request, t => called = true);
        Assert.Equal(granted, called);
        Assert.Equal(!granted, trader.IsAsking);
        Assert.Equal(granted ? E_MoraleState.Happy : E_MoraleState.Neutral, e.GetComponent<MoraleRenderer>().CurrentMorale.GetMorale());

        trader.CancelRequest(); // a worker whose room yields nothing asks for None
        // In the lighthouse, the production cost request asks for None, so it is granted at once
        // and its granted action raises morale.
        e.CurrentRoom = Scene.RoomDatas[E_RoomType.Lighthouse];
        Action<Com.Diluvian.WorkHandling.Requests.SO_RequestProductionCost>("m_OnRequestGrantedActions", new SO_ActionHandler[] { Alter(true) }).DoAction(e);
        Assert.False(trader.IsAsking);
        Assert.Equal(E_MoraleState.Happy, e.GetComponent<MoraleRenderer>().CurrentMorale.GetMorale());
    }

    [Fact]
    public void CancellingATradeDropsTheAskOrTheGive()
    {
        Play();
        var e = StartBuilding();
        var trader = e.GetComponent<Trader>();
        Assert.True(trader.IsAsking);
        // Completing the room cancels the builder's unanswered Wood ask.
        BuildUntilCompleted(Rooms(E_RoomType.Lodgment).Single(r => r.transform.position == new Vector3(20, 5, 0)));
        // completed: the unanswered ask is cancelled
        Assert.False(trader.IsAsking);
        Assert.Equal(E_MoraleState.Happy, e.GetComponent<MoraleRenderer>().CurrentMorale.GetMorale());

        trader.GiveResource(ResourcesManager.CreateResource(Scene.ResourceDatas[E_ResourceType.Wood]));
        Assert.True(trader.IsGiving);
        // SO_CancelTrade drops a pending give just as CancelRequest drops an ask.
        Action<Com.Diluvian.TradeHandling.Actions.SO_CancelTrade>().DoAction(e);
        Assert.False(trader.IsGiving);

        // A grant or a cancel that asks again keeps the new ask and its callbacks.
        int cancels = 0;
        System.Action<Trader> askAgain = t => t.RequestResource(E_ResourceType.Wood, null, _ => cancels++);
        // None is granted at once, so askAgain runs and opens a Wood ask whose cancel callback
        // counts; the cancel that follows brings cancels to 1.
        trader.RequestResource(E_ResourceType.None, askAgain);
        trader.CancelRequest();
        Assert.Equal(1, cancels);
        // Here askAgain is the cancel callback, so cancelling opens a new Wood ask. The trader is
        // still asking afterwards, and cancelling that new ask brings cancels to 2.
        trader.RequestResource(E_ResourceType.Wood, null, askAgain);
        trader.CancelRequest();
        Assert.True(trader.IsAsking);
        trader.CancelRequest();
        Assert.Equal(2, cancels);
    }

    [Theory]
    [InlineData(5, 3, E_MoraleState.Sad)]
    [InlineData(-5, 2, E_MoraleState.Happy)]
    public void MoraleStaysWithinSadAndHappy(int lower, int fromBase, E_MoraleState expected)
    {
        // Needs no scene: the template is built alone, and each Create makes a separate morale
        // from its base.
        var template = Action<SO_MoraleHandler>("m_BaseMorale", (E_MoraleState)fromBase);
        var morale = template.Create();
        int changes = 0;
        morale.OnValueChange += () => changes++;
        // A change of five steps in either direction overshoots and stops at the bound, yet
        // OnValueChange fires only once for the whole call.
        if (lower > 0) morale.LowerMorale(lower); else morale.RaiseMorale(-lower);
        Assert.Equal(expected, morale.GetMorale());
        Assert.Equal(1, changes);
        Assert.Equal((E_MoraleState)fromBase, template.Create().GetMorale()); // the template is untouched
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void OnlyASadExileHasLowMoraleAndLeavesAtTheDayEnd(int lowered, bool low)
    {
        Play();
        var e = Exiles[0];
        // One lowering leaves the exile at Neutral and two reach Sad; only Sad counts as low
        // morale, and a low-morale exile is gone after the day end.
        for (int i = 0; i < lowered; i++) Alter(false).DoAction(e);
        Assert.Equal(low, Action<SO_LowMorale>().TestCondition(e));
        NextDays(1);
        Assert.Equal(!low, e.gameObject.activeSelf);
    }

    [Fact]
    public void TheSpotNeverShowsDaysBelowZero()
    {
        Play();
        var e = Exiles[0];
        var passDay = Action<SO_PassDay>();
        // The loop passes days plus one times, for example six times for five days, which drives
        // the staying days to -1.
        for (int days = e.CurrentStayingDays; days >= 0; days--) passDay.DoAction(e);
        Assert.Equal(-1, e.GetComponent<ExiledCharacter>().GetValue().GetStayingDays());
        Assert.Equal("-1", Text(e, "StayingDuration"));
        // The card shows the raw -1, while the camp spot's label stops at 0.
        Assert.Equal("0", Text(Engine.Find("CampSpot1").transform, "DaysLeft"));
    }
}

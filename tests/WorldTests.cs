// J1, J2, J16-J19, J23 on the example scene, played with the player's input: start of play, the day cycle,
// the big wave, the boat, the camera, sky and weather, screen helpers; then the rules they rest on.
using System.Collections.Generic;
using System.Linq;
using Com.Diluvian.Rooms;
using Com.Diluvian.ResourceHandling;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every fact and theory reloads and seeds the scene through Play. Bounds gives the rectangle the
/// camera's position is checked against at its current zoom.
/// </summary>
public class WorldTests
{
    static void Play()
    {
        Scene.Load();
        Engine.ThrowExceptions = true;
        // The fixed seed makes the weather and other random picks repeat from run to run.
        Random.InitState(1);
        Engine.Step();
        Engine.Step(); // the starting rooms come one frame after the start
    }

    static GameObject Find(string name) => Engine.Find(name);
    static string Text(string name) => Find(name).GetComponent<Text>().text;
    static Light2D Light(string name) => Find(name).GetComponent<Light2D>();
    static Transform Cam => Camera.main.transform;
    static MainCamera MainCam => Cam.GetComponent<MainCamera>();
    /// <summary>
    /// Gathers the rooms under every scene root, skipping inactive ones.
    /// </summary>
    static List<Room> Rooms => Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Room>()).ToList();
    static Room Completed => Rooms.First(r => r.CurrentState == E_RoomState.Completed);
    /// <summary>
    /// Gives the index of the single active child of WeatherManager. Single throws if none or
    /// several are active, and the index is compared with Scene.Weathers and E_WeatherType.
    /// </summary>
    static int Weather => Find("WeatherManager").transform.Cast<Transform>().Select((t, i) => (t, i)).Single(c => c.t.gameObject.activeSelf).i;
    /// <summary>
    /// Gives NaN when the profile lacks the override, so an equality check fails instead of passing
    /// on a default value.
    /// </summary>
    static float Saturation => Scene.Volume.profile.TryGet(out ColorAdjustments c) ? c.saturation.value : float.NaN;
    static float Bloom => Scene.Volume.profile.TryGet(out Bloom b) ? b.intensity.value : float.NaN;
    /// <summary>
    /// Gives the generator's active children; recycled ones leave for their pool holder.
    /// </summary>
    static List<GameObject> Spawned(string generator) => Find(generator).transform.Cast<Transform>().Select(t => t.gameObject).Where(g => g.activeSelf).ToList();

    static void EndDayPart()
    {
        Host.Press("DayButton");
        // 1.1 s is past the wheel's turn, since J2 sees the next part by then.
        Engine.Run(1.1f);
    }

    /// <summary>
    /// Sums the absolute r, g and b differences, ignoring alpha, and requires the total to stay
    /// under 0.001.
    /// </summary>
    static void Same(Color expected, Color actual) => Assert.True(Mathf.Abs(expected.r - actual.r) + Mathf.Abs(expected.g - actual.g) + Mathf.Abs(expected.b - actual.b) < 1e-3f, $"expected {expected}, got {actual}");
    static void Near(float expected, float actual, float tolerance = 0.05f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    // The camera's bounds at its current zoom: the boundaries less half the view at z = 0 on each side.
    static Rect Bounds()
    {
        // This is the visible height at z = 0 for a 60-degree vertical field of view: 2 × d × tan
        // 30°, where d = -z. For example, z = -20 gives about 23.1 high, and the width scales by
        // the screen's aspect.
        float height = 2 * -Cam.position.z * Mathf.Tan(30 * Mathf.Deg2Rad), width = height * Screen.width / Screen.height;
        var b = MainCam.m_boundaries;
        // Shrinking by half the view on each side makes x run from b.xMin + width/2 to b.xMax -
        // width/2.
        return new Rect(b.xMin + width / 2, b.yMin + height / 2, b.width - width, b.height - height);
    }

    // ---------------------------------------------------------------- the jobs

    [Fact]
    public void J1_StartOfPlay_FillsPools_PlacesStartingRooms_ShowsDay1AtDawn_WithAWeatherAndDawnLights()
    {
        Play();
        var holders = PoolManager.Instance.transform.Cast<Transform>().Select(t => t.name).ToList();
        // The holders follow E_PoolEnum order, which lets the helpers find a pool by
        // GetChild((int)type).
        Assert.Equal(System.Enum.GetNames(typeof(E_PoolEnum)).Select(n => "PoolObject - " + n), holders);
        // Six clouds exist in all, counting both the spawned ones and those still pooled.
        Assert.Equal(6, Spawned("CloudGenerator").Count + PoolManager.Instance.transform.GetChild((int)E_PoolEnum.Cloud).childCount);
        // Each starting room must have its type and cell and stand at world position 5 × cell.
        foreach (var (type, cell) in Scene.StartingRooms)
            Assert.Contains(Rooms, r => r.CurrentData.GetRoomType() == type && r.GridIndex == cell && r.transform.position == new Vector3(5 * cell.x, 5 * cell.y, 0));

        Assert.Equal("1", Text("Day"));
        Assert.Equal("Dawn", Text("DayPart"));
        // The exterior lights, the sky and the saturation all take their values from the picked
        // weather's data.
        var weather = Scene.Weathers[Weather];
        Assert.Equal(weather.light, Light("GlobalLightExterior").intensity);
        Assert.Equal(weather.light, Light("WallLightExterior").intensity);
        Same(weather.sky, Find("Sky").GetComponent<SpriteRenderer>().color);
        Assert.Equal(weather.saturation, Saturation);
        Same(Scene.DayPartColors[Com.Diluvian.DayCycleHandling.E_DayPart.Dawn], Light("GlobalLightExterior").color);
        // The wall light takes the dawn colour halfway to white.
        Same(Color.Lerp(Scene.DayPartColors[Com.Diluvian.DayCycleHandling.E_DayPart.Dawn], Color.white, 0.5f), Light("WallLightExterior").color);
        Same(Scene.SunTints[0], Light("Sun").color);
        Same(Color.white, Scene.Landscape.color);
        Assert.IsType<ClassicController>(Controller.m_CurrentController);

        // A second manager goes at once and leaves the first one in place.
        var (pools, rooms, player) = (PoolManager.Instance, RoomManager.m_instance, PlayerController.Instance);
        foreach (var type in new[] { typeof(PoolManager), typeof(RoomManager), typeof(PlayerController) }) Object.DestroyImmediate(new GameObject("Copy", type));
        // The three instances read before the copies are the ones still in place.
        Assert.Equal((pools, rooms, player), (PoolManager.Instance, RoomManager.m_instance, PlayerController.Instance));
    }

    [Fact]
    public void J2_DayButton_EndsThePart_TurnsTheWheel_ThenTheNextPartStarts_AndAfterNightANewDay()
    {
        Play();
        var wheel = Find("DayWheel").transform;
        Host.Press("DayButton");
        Host.Press("DayButton"); // while the wheel turns: nothing
        Assert.Equal("Dawn", Text("DayPart"));
        // Mid-turn, the angle lies strictly between 0 and 90 degrees.
        Assert.InRange(wheel.eulerAngles.z, 0.1f, 89.9f);
        Engine.Run(1.1f);
        Assert.Equal("Morning", Text("DayPart"));
        // One day part turns the wheel about 90 degrees.
        Near(90, wheel.eulerAngles.z);

        // Four more parts reach Night, the sixth part.
        for (int i = 0; i < 4; i++) EndDayPart();
        Assert.Equal("Night", Text("DayPart"));
        // The steps left are recorded before Night ends.
        var building = Rooms.Where(r => r.CurrentState == E_RoomState.Building).ToDictionary(r => r, r => r.BuildStepLeft);
        Assert.NotEmpty(building);
        var weathers = new HashSet<int> { Weather };
        EndDayPart();
        Assert.Equal("2", Text("Day"));
        Assert.Equal("Dawn", Text("DayPart"));
        // Each room that was building has either completed or lost exactly one step.
        foreach (var (room, left) in building)
            Assert.True(room.CurrentState == E_RoomState.Completed || room.BuildStepLeft == left - 1, room.name);

        // Each day picks its weather anew: over a few days more than one shows.
        for (int day = 0; day < 6 && weathers.Add(Weather) == false; day++)
            for (int part = 0; part < 6; part++) EndDayPart();
        // The loop above adds each new day's weather and stops once Add succeeds with a new index,
        // or after six days. More than one index must have been seen.
        Assert.True(weathers.Count > 1);
        // The exterior light follows the weather of the day now showing.
        Assert.Equal(Scene.Weathers[Weather].light, Light("GlobalLightExterior").intensity);
    }

    [Fact]
    public void J16_W_SendsTheCameraToTheWave_ThenTheWaveRunsItsRail_EachHitALifePoint_AtZeroACompletedRoomLeavesDebris()
    {
        Play();
        for (int i = 0; i < 6; i++) EndDayPart(); // the starting rooms complete
        // These are the Kitchen, Hangar, Lighthouse and Lodgment at x 2-5 on the ground.
        var rooms = new[] { 2, 3, 4, 5 }.Select(x => RoomManager.GetEmplacementFilled(1, x, 0)).ToList();
        var wave = Find("BigWave").transform;
        var focus = Find("WaveFocus").transform;
        Host.Key(KeyCode.W);
        Engine.Run(1.5f);
        // The expected x is the focus's x clamped into Bounds at the current zoom.
        Near(Mathf.Clamp(focus.position.x, Bounds().xMin, Bounds().xMax), Cam.position.x);
        Near(focus.position.y, Cam.position.y);
        Near(MainCam.ZoomDistanceMax, Cam.position.z);
        // After 1.5 s the wave has already left x -35.
        Assert.True(wave.position.x > -35);

        Engine.Run(8);
        Near(85, wave.position.x);
        // One hit each takes lives 2, 3, 3 and 2 down to 1, 2, 2 and 1.
        Assert.Equal(new[] { 1, 2, 2, 1 }, rooms.Select(r => r.LifePoints));
        Engine.Run(3);
        Near(85, wave.position.x); // one pass only
        var x = Cam.position.x;
        Host.Hold(KeyCode.LeftArrow, 1); // the camera is the player's again
        // One second of the arrow moves the camera more than 5 units left.
        Assert.True(Cam.position.x < x - 5);
        Host.Key(KeyCode.W); // again: the wave waits for the camera, then runs from the start
        Engine.Run(0.3f);
        // 0.3 s after the second W, the wave still sits at 85.
        Near(85, wave.position.x);
        Engine.Run(10);
        // The second pass destroys the Kitchen and the Lodgment, which were at one life, and
        // leaves the other two at one.
        Assert.Equal(new[] { false, true, true, false }, rooms.Select(r => r.gameObject.activeInHierarchy));
        var debris = RoomManager.GetEmplacementFilled(1, 2, 0);
        Assert.True(debris is DebrisRoom && RoomManager.GetEmplacementFilled(1, 5, 0) is DebrisRoom);
        // The heap's renderer is found among inactive ones too and checked by sprite name.
        Assert.Equal("Debris1", debris.GetComponentsInChildren<SpriteRenderer>(true).First(r => r.name == "Heap").sprite.name);
    }

    [Fact]
    public void J17_B_SendsTheBoatAlongItsRail_WithWheelWakeAndFrontWave_ThenItBobsAtTheEnd()
    {
        Play();
        var boat = Find("Boat").transform;
        var wheel = Find("Wheel").transform;
        var wake = Find("Wake").GetComponent<ParticleSystem>();
        var front = Find("FrontWave");
        // The front wave is hidden before the trip starts.
        Assert.False(front.activeSelf);
        Host.Key(KeyCode.B);
        Engine.Run(1);
        // Within one second the boat has passed x -33.
        Assert.True(boat.position.x > -33);
        Assert.True(front.activeSelf);
        Assert.True(wake.EmittedCount > 0);
        Assert.NotEqual(0f, wheel.eulerAngles.z);

        Engine.Run(8);
        Near(15, boat.position.x);
        Assert.False(front.activeSelf);
        // The wheel angle and the hull height are recorded to compare after half a second at rest.
        float angle = wheel.eulerAngles.z, y = boat.position.y;
        Engine.Run(0.5f);
        Near(15, boat.position.x);
        Assert.NotEqual(y, boat.position.y); // bobbing
        Near(0, Quaternion.Angle(Quaternion.Euler(0, 0, angle), wheel.rotation), 1); // still but for the hull's rocking
    }

    [Fact]
    public void J18_Camera_KeysEdgeDragAndWheelMoveIt_RoomsAndCharactersDrawIt_AAndPanels()
    {
        Play();
        var start = Cam.position;
        // Holding Right then Z for half a second each moves the camera right and up.
        Host.Hold(KeyCode.RightArrow, 0.5f);
        Host.Hold(KeyCode.Z, 0.5f);
        Engine.Run(1);
        Assert.True(Cam.position.x > start.x + 5 && Cam.position.y > start.y + 5);

        var p = Cam.position;
        Host.Point(25, 15);
        Input.SetMousePosition(new Vector3(2, Screen.height / 2)); // pointer at the left edge
        Engine.Run(1);
        Assert.True(Cam.position.x < p.x - 5);
        // Putting the pointer back off the edge stops the edge scrolling.
        Host.Point(p.x, p.y);

        p = Cam.position;
        Host.Drag(p.x - 5, p.y, p.x + 5, p.y, 1); // right-drag: the world follows the pointer
        Engine.Run(1);
        // The camera moves opposite to the drag.
        Assert.True(Cam.position.x < p.x - 1);

        p = Cam.position;
        Host.Point(p.x + 10, p.y + 10);
        Host.Scroll(1);
        Engine.Run(1);
        // z is negative here, so a greater z means closer: more than 10 units in.
        Assert.True(Cam.position.z > p.z + 10);
        Assert.True(Cam.position.x > p.x && Cam.position.y > p.y); // toward the pointer

        var room = Completed;
        // This double-clicks the centre of the first completed room.
        Host.DoubleClick(room.CenterPosition.x, room.CenterPosition.y);
        Engine.Run(2);
        Near(room.CenterPosition.x, Cam.position.x);
        Near(MainCam.ZoomDistanceMin, Cam.position.z);

        var character = Engine.Roots().SelectMany(r => r.GetComponentsInChildren<Character_Interactable>()).First();
        var box = character.GetComponent<BoxCollider2D>().bounds;
        // The click lands inside the character's collider, 60% of its half-height above the
        // centre.
        Host.Click(box.center.x, box.center.y + box.extents.y * 0.6f);
        Engine.Run(2);
        // The camera centres on the character's position plus its focus offset.
        Near(character.transform.position.x + character.m_focusEditorPosition.x, Cam.position.x);
        Near(character.transform.position.y + character.m_focusEditorPosition.y, Cam.position.y);

        Host.Key(KeyCode.W);
        Engine.Run(2.5f); // following the wave
        // A ends the wave follow, so over the next second the camera moves less than 0.5.
        Host.Key(KeyCode.A);
        p = Cam.position;
        Engine.Run(1);
        Near(p.x, Cam.position.x, 0.5f);

        Host.Key(KeyCode.C);
        Host.Key(KeyCode.X);
        Assert.True(Find("Shortcuts").activeSelf && Find("CameraSpeed").activeSelf);
        // Setting the slider updates the speed field's text.
        Find("SpeedSlider").GetComponent<Slider>().value = 35;
        Assert.Equal("35", Find("SpeedField").GetComponent<InputField>().text);
        Host.Key(KeyCode.C);
        Host.Key(KeyCode.X);
        // The second presses hide both panels again.
        Assert.False(Find("Shortcuts").activeSelf || Find("CameraSpeed").activeSelf);
    }

    [Fact]
    public void J19_CloudsAndWoodDriftAndRecycle_ThunderFlashesTheBloom_WeatherAndDayPartsColourTheScene()
    {
        Play();
        var clouds = Spawned("CloudGenerator");
        var wood = Spawned("FloatingResourcesGenerator");
        Assert.NotEmpty(clouds);
        Assert.NotEmpty(wood);
        var cloudX = clouds.Select(c => c.transform.position.x).ToList();
        var woodX = wood.Select(c => c.transform.position.x).ToList();
        var woodY = new List<float>();
        // Fifty frames of the first wood item's height are recorded.
        for (int i = 0; i < 50; i++) { Engine.Step(); woodY.Add(wood[0].transform.position.y); }
        // Zip pairs each cloud with its x at the start.
        Assert.All(clouds.Zip(cloudX), c => Assert.True(c.First.transform.position.x < c.Second));
        Assert.All(wood.Zip(woodX), w => Assert.True(w.First.transform.position.x > w.Second));
        Assert.InRange(woodY.Max() - woodY.Min(), 0.001f, 0.04f); // the wood bobs within its amplitude, 0.02

        // Off their range the drifting things go back to their pool.
        foreach (var (item, pool, pastEdge) in new (GameObject, E_PoolEnum, System.Func<float, bool>)[]
            { (clouds.OrderBy(c => c.transform.position.x).First(), E_PoolEnum.Cloud, x => x < -40), (wood.OrderBy(w => -w.transform.position.x).First(), E_PoolEnum.FloatingResources, x => x > 90) })
        {
            // Steps up to 7000 frames or until the item is recycled.
            for (int i = 0; i < 7000 && item.activeSelf; i++) Engine.Step();
            Assert.False(item.activeSelf);
            Assert.True(pastEdge(item.transform.position.x));
            // A recycled item is parented back to its pool holder.
            Assert.Same(PoolManager.Instance.transform.GetChild((int)pool), item.transform.parent);
        }
        Assert.NotEmpty(Spawned("CloudGenerator"));
        Assert.NotEmpty(Spawned("FloatingResourcesGenerator"));

        // Thunder strikes at random (10 to 25 s apart), each strike flashing the bloom; T forces one.
        for (int i = 0; i < 1500 && Spawned("ThunderGenerator").Any(); i++) Engine.Step();
        for (int i = 0; i < 1500 && !Spawned("ThunderGenerator").Any(); i++) Engine.Step();
        Assert.Single(Spawned("ThunderGenerator"));
        Assert.True(Bloom > 3);
        Engine.Run(1); // the bolt's animation ends: back to the pool; the bloom fades back
        Assert.Empty(Spawned("ThunderGenerator"));
        // The bloom is back at exactly 1.
        Assert.Equal(1f, Bloom);
        Host.Key(KeyCode.T);
        Assert.Single(Spawned("ThunderGenerator"));
        Assert.True(Bloom > 3);

        // Alpha5 selects weather index 4, which is expected to be Rainy.
        Host.Key(KeyCode.Alpha5);
        Assert.Equal((int)E_WeatherType.Rainy, Weather);
        Assert.Equal(Scene.Weathers[4].light, Light("GlobalLightExterior").intensity);
        Assert.Equal(Scene.Weathers[4].saturation, Saturation);
        Same(Scene.Weathers[4].sky, Find("Sky").GetComponent<SpriteRenderer>().color);
        // Five parts from Dawn reach Night.
        for (int i = 0; i < 5; i++) EndDayPart();
        var night = Com.Diluvian.DayCycleHandling.E_DayPart.Night;
        Same(Scene.DayPartColors[night], Light("GlobalLightExterior").color);
        Same(Scene.SunTints[3], Light("Sun").color);
        Same(Scene.NightLandscape, Scene.Landscape.color);
        EndDayPart();
        // The next Dawn restores the white landscape.
        Same(Color.white, Scene.Landscape.color);
    }

    [Fact]
    public void J23_EHidesTheUI_BuildUIOnlyInConstruction_BuildButton_DebugResource_HUDAtZero()
    {
        Play();
        // All four HUD stocks start at 0.
        Assert.All(new[] { "FoodStock", "WoodStock", "MetalStock", "TextileStock" }, n => Assert.Equal("0", Text(n)));
        // E hides both the HUD and the day UI, and a second E shows them again.
        Host.Key(KeyCode.E);
        Assert.False(Find("HUD").activeSelf || Find("DayUI").activeSelf);
        Host.Key(KeyCode.E);
        Assert.True(Find("HUD").activeSelf && Find("DayUI").activeSelf);

        Assert.False(Find("BuildUI").activeSelf);
        Host.Press("Previous"); // on the arriving exile's card: its species' room
        Host.Press("Build");
        Assert.True(Find("BuildUI").activeSelf);
        var data = Scene.RoomDatas[E_RoomType.Lodgment]; // the build button shows the pending room
        // The build button shows the Lodgment data's survival way, picture and name.
        Assert.Equal("VillageLogo", Find("BuildSurvivalWay").GetComponent<Image>().sprite.name);
        Assert.Same(data.GetUISprite(), Find("BuildPicture").GetComponent<Image>().sprite);
        Assert.Equal(data.GetName(), Find("BuildName").GetComponent<TMPro.TextMeshProUGUI>().text);
        // Escape closes the build UI and hands control back to the classic controller.
        Host.Key(KeyCode.Escape);
        Assert.False(Find("BuildUI").activeSelf);
        Assert.IsType<ClassicController>(Controller.m_CurrentController);

        var dispatcher = Find("DebugDispatcher").GetComponent<ResourceDispatcher>();
        // The dispatcher is empty until the button is pressed.
        Assert.Null(dispatcher.Occupant);
        Host.Press("DebugResourceButton");
        Assert.Equal(E_ResourceType.Wood, dispatcher.Occupant.GetValue().GetResourceType());
        Assert.True(dispatcher.Occupant.gameObject.activeInHierarchy);
    }

    // ---------------------------------------------------------------- the rules they rest on

    [Fact]
    public void Boat_EachBRunsTheTripFromTheStartAgain()
    {
        Play();
        var boat = Find("Boat").transform;
        Host.Key(KeyCode.B);
        // Nine seconds are enough for the trip to end near x 15.
        Engine.Run(9);
        Near(15, boat.position.x);
        Host.Key(KeyCode.B);
        Engine.Run(1);
        // One second after a second B, the boat is back near the start, between -34 and -25.
        Assert.InRange(boat.position.x, -34, -25);
        Engine.Run(8);
        Near(15, boat.position.x);
    }

    [Fact]
    public void Camera_FlightFromFarOut_EndsOverItsTarget()
    {
        Play(); // the camera starts at the far limit
        Host.DoubleClick(12.5f, 2.5f); // the Kitchen
        Engine.Run(3);
        Near(12.5f, Cam.position.x);
        Near(2.5f, Cam.position.y);
        Near(MainCam.ZoomDistanceMin, Cam.position.z);
    }

    [Fact]
    public void Camera_ZoomStopsAtItsLimits()
    {
        Play();
        // Five notches in, then two seconds, must leave the zoom clamped at its nearest limit.
        for (int i = 0; i < 5; i++) Host.Scroll(1);
        Engine.Run(2);
        Near(MainCam.ZoomDistanceMin, Cam.position.z);
        for (int i = 0; i < 5; i++) Host.Scroll(-1);
        Engine.Run(2);
        Near(MainCam.ZoomDistanceMax, Cam.position.z);
    }

    [Theory]
    [InlineData(KeyCode.LeftArrow, false)]
    [InlineData(KeyCode.UpArrow, true)] // zoomed in, the view is smaller and goes further
    public void Camera_StaysInsideItsBoundaries(KeyCode key, bool zoomIn)
    {
        Play();
        // Zooming in first shrinks the view, which widens Bounds.
        if (zoomIn) { for (int i = 0; i < 5; i++) Host.Scroll(1); Engine.Run(2); }
        // Holding the key for six seconds drives the camera against its boundary.
        Host.Hold(key, 6);
        Engine.Run(1);
        var bounds = Bounds();
        // Left must stop at Bounds' xMin, and Up at its yMax.
        Near(key == KeyCode.LeftArrow ? bounds.xMin : bounds.yMax, key == KeyCode.LeftArrow ? Cam.position.x : Cam.position.y);
    }

    [Theory]
    [InlineData(1, 0.3f)] // Morning: between the dawn and sun-up tints
    [InlineData(2, 0.5f)] // Noon: sun up
    [InlineData(3, 0.6f)] // AfterNoon: between sun up and dusk
    [InlineData(4, 0.99f)]
    [InlineData(5, 1f)]
    public void DayParts_TintTheSunAndTheExteriorLights(int parts, float along)
    {
        Play();
        for (int i = 0; i < parts; i++) EndDayPart();
        // The number of parts passed is cast to the part now showing: 1 is Morning, per the data
        // rows.
        var part = (Com.Diluvian.DayCycleHandling.E_DayPart)parts;
        var t = Scene.SunTints;
        // Up to 0.5, the tint goes from tint 0 to tint 1 by along/0.5, so 0.3 gives 0.6 of the
        // way. Up to 0.99, it goes from tint 1 to tint 2 by (along - 0.5)/0.49, so 0.6 gives about
        // 0.2. Past that it is tint 3.
        var tint = along <= 0.5f ? Color.Lerp(t[0], t[1], along / 0.5f) : along <= 0.99f ? Color.Lerp(t[1], t[2], (along - 0.5f) / 0.49f) : t[3];
        Same(tint, Light("Sun").color);
        Same(Scene.DayPartColors[part], Light("GlobalLightExterior").color);
        // The wall light takes the part's colour halfway to white.
        Same(Color.Lerp(Scene.DayPartColors[part], Color.white, 0.5f), Light("WallLightExterior").color);
    }
}

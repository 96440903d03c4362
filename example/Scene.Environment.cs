// The environment: weather and post-process volume, exterior lights and the sun, clouds, floating resources
// and thunder, the boat and the big wave on their rails.
using System.Collections.Generic;
using System.Linq;
using Com.Common.ActionHandling;
using Com.Diluvian.DayCycleHandling;
using Com.ZenraTor.DiluvianOverFlow.Diluvian.Environment;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

public static partial class Scene
{
    // The environment's values, shared with the tests: exterior light colour per day part, the sun's tints
    // (dawn, sun up, dusk, night), the weathers in E_WeatherType order and the night landscape colour.
    public static readonly Dictionary<E_DayPart, Color> DayPartColors = new Dictionary<E_DayPart, Color>
    {
        { E_DayPart.Dawn, new Color(1f, 0.7f, 0.5f) }, { E_DayPart.Morning, new Color(1f, 0.9f, 0.8f) },
        { E_DayPart.Noon, Color.white }, { E_DayPart.AfterNoon, new Color(1f, 0.95f, 0.85f) },
        { E_DayPart.Dusk, new Color(0.9f, 0.5f, 0.4f) }, { E_DayPart.Night, new Color(0.3f, 0.35f, 0.6f) },
    };
    public static readonly Color[] SunTints = { new Color(1f, 0.6f, 0.4f), new Color(1f, 1f, 0.9f), new Color(1f, 0.4f, 0.3f), new Color(0.2f, 0.25f, 0.5f) };
    public static readonly (float light, float saturation, Color sky)[] Weathers =
    {
        (1.0f, 10f, new Color(0.5f, 0.8f, 1f)),     // Sunny
        (0.8f, 0f, new Color(0.6f, 0.7f, 0.8f)),    // Cloudy
        (0.9f, -5f, new Color(0.6f, 0.75f, 0.9f)),  // Windy
        (0.6f, -20f, new Color(0.7f, 0.7f, 0.7f)),  // Foggy
        (0.5f, -30f, new Color(0.4f, 0.45f, 0.5f)), // Rainy
        (0.4f, -40f, new Color(0.3f, 0.3f, 0.4f)),  // Stormy
        (0.3f, -60f, new Color(0.2f, 0.2f, 0.25f)), // Tempest
    };
    public static readonly Color NightLandscape = new Color(0.25f, 0.3f, 0.5f);
    /// <summary>The landscape's material, whose colour the weather sets (white by day, NightLandscape at night).</summary>
    public static Material Landscape;

    static void LayoutEnvironment()
    {
        LayoutWeather();
        LayoutGenerators();
        LayoutBoat();
        LayoutBigWave();
    }

    /// <summary>Post-process volume, sky, landscape, exterior lights, sun and the seven weathers.</summary>
    static void LayoutWeather()
    {
        var profile = Asset<VolumeProfile>("PostProcessProfile");
        profile.Add<ColorAdjustments>();
        profile.Add<Bloom>().intensity.value = 1f;
        Volume = Add<Volume>(New("PostProcess"));
        Volume.sharedProfile = profile;

        var sky = Add<SpriteRenderer>(New("Sky", null, 25, 40, 60));
        sky.sprite = Sprite("Sky");
        var globalLight = Add<Light2D>(New("GlobalLightExterior"));
        var wallLight = Add<Light2D>(New("WallLightExterior"));

        // The sun: a day object of the light type whose tint follows the day parts.
        var sun = New("Sun", null, 60, 45);
        Add<Actor>(sun, "m_Behaviours", new SO_Behaviour[0]);
        Add<DayObject>(sun, "m_DayObjectType", E_DayObjectType.Light);
        Add<Sunlight>(sun, "m_Tint_Dawn", SunTints[0], "m_Tint_SunUp", SunTints[1], "m_Tint_Dusk", SunTints[2], "m_Tint_Night", SunTints[3]);

        // One child per weather, in E_WeatherType order: only the current weather's stays active.
        var weather = New("WeatherManager");
        foreach (var type in System.Enum.GetValues(typeof(E_WeatherType)).Cast<E_WeatherType>())
            Add<SpriteRenderer>(New(type.ToString(), weather.transform, 25, 20)).sprite = Sprite(type + "FX");
        var dayPartColors = new DictionaryDayPartColor();
        foreach (var pair in DayPartColors) dayPartColors.Add(pair.Key, pair.Value);
        Landscape = new Material("Landscape");
        Add<WeatherManager>(weather, "m_typeToGenerate", System.Enum.GetValues(typeof(E_WeatherType)),
            "m_volume", Volume, "m_sky", sky, "m_materialBackground", Landscape,
            "m_colorNightLandscape", NightLandscape, "m_globalLightExterior", globalLight, "m_wallLightExterior", wallLight,
            "m_dictionaryDayPartColor", dayPartColors,
            "m_datas", Weathers.Select(w => new WeatherData { m_lightIntensity = w.light, m_postProcessSaturation = w.saturation, m_skyColor = w.sky }).ToList());
    }

    /// <summary>Clouds drifting left high up, floating wood drifting right on the water, thunder over the village.</summary>
    static void LayoutGenerators()
    {
        var cloud = Prefab("Cloud");
        Add<Cloud>(cloud, "m_spriteRenderer", Add<SpriteRenderer>(cloud), "m_poolObject", Add<PoolObject>(cloud));
        Pool(E_PoolEnum.Cloud, cloud, 6);
        Add<CloudGenerator>(New("CloudGenerator", null, 88, 35), "m_sizeBoundariesHorizontal", new Vector2(-40, 90),
            "m_sizeBoundariesVertical", new Vector2(28, 40), "m_sizeBoundariesDepth", new Vector2(20, 30),
            "m_sortingLayer", "Background", "m_bank", Asset<SO_SpriteBank>("CloudBank", "sprites", new List<Sprite> { Sprite("Cloud1"), Sprite("Cloud2"), Sprite("Cloud3") }),
            "m_numberCloudToSpawnOnStart", new Vector2(2, 4), "m_speed", new Vector2(1, 3), "m_duration", new Vector2(4, 8),
            "m_direction", E_Direction.Left, "m_scale", new Vector2(0.8f, 1.5f));

        var floating = Prefab("FloatingResources");
        floating.tag = "Resource";
        Box(floating, 2, 2);
        Add<FloatingResources>(floating, "m_spriteRenderer", Add<SpriteRenderer>(floating), "m_poolObject", Add<PoolObject>(floating),
            "m_amplitudeSinus", 0.02f, "m_frequenceSinus", 1f, "m_amplitudeSinusRotation", 10f, "m_frequenceSinusRotation", 0.5f,
            "m_resourceDatas", ResourceDatas[E_ResourceType.Wood]);
        Pool(E_PoolEnum.FloatingResources, floating, 4);
        Add<FloatingResourcesGenerator>(New("FloatingResourcesGenerator", null, -38, -2), "m_sizeBoundariesHorizontal", new Vector2(-40, 90),
            "m_sizeBoundariesVertical", new Vector2(-3, -1), "m_sizeBoundariesDepth", new Vector2(0, 0),
            "m_sortingLayer", "Water", "m_bank", Asset<SO_SpriteBank>("FloatingBank", "sprites", new List<Sprite> { Sprite("FloatingWood") }),
            "m_numberCloudToSpawnOnStart", new Vector2(1, 2), "m_speed", new Vector2(1, 2), "m_duration", new Vector2(8, 12),
            "m_direction", E_Direction.Right, "m_scale", new Vector2(1, 1));

        // The bolt sits on the pooled root's first child; its animation's end gives the root back to the pool.
        var thunder = Prefab("FX_Thunder");
        var bolt = New("Bolt", thunder.transform);
        Add<Animator>(bolt, "stateLength", 0.6f, "endEvent", nameof(Thunder.OnEndAnimation));
        Add<Thunder>(bolt, "m_spriteRenderer", Add<SpriteRenderer>(bolt), "m_poolObject", Add<PoolObject>(thunder));
        Pool(E_PoolEnum.FX_Thunder, thunder, 2);
        Add<ThunderGenerator>(New("ThunderGenerator", null, 25, 30), "m_sizeBoundariesHorizontal", new Vector2(-10, 60),
            "m_sizeBoundariesVertical", new Vector2(25, 35), "m_sizeBoundariesDepth", new Vector2(15, 15),
            "m_sortingLayer", "Background", "m_numberCloudToSpawnOnStart", new Vector2(0, 0), "m_duration", new Vector2(10, 25));
    }

    /// <summary>The boat on a two-node rail that it runs once from start to end, the whole trip per B.</summary>
    static void LayoutBoat()
    {
        var rail = New("BoatRail");
        var start = New("BoatNodeStart", rail.transform, -35, -1);
        New("BoatNodeEnd", rail.transform, 15, -1);
        var railComponent = Add<Rail>(rail, "m_baseNode", start, "m_railModeType", E_RailModeType.Mode_1Cycle,
            "m_nodes", rail.GetComponentsInChildren<Transform>().Skip(1).Select(t => Add<NodeRail>(t.gameObject)).ToList());

        var boat = New("Boat", null, -35, -1);
        Add<SpriteRenderer>(boat).sprite = Sprite("Boat");
        var wheel = New("Wheel", boat.transform, -1, 1);
        Add<SpriteRenderer>(wheel).sprite = Sprite("Wheel");
        var wake = New("Wake", boat.transform, -3, 0);
        var front = New("FrontWave", boat.transform, 3, 0);
        Add<SpriteRenderer>(front).sprite = Sprite("FrontWave");
        Add<Boat>(boat, "m_speed", 0.2f, "m_rail", railComponent,
            "m_speedCurve", new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(0.5f, 1f), new Keyframe(1, 0.5f)),
            "m_wheel", Add<RotatingElement>(wheel), "m_maxAngleWheeling", 10f, "m_emitterBack", Add<ParticleSystem>(wake), "m_maxParticlesToSpawn", 5,
            "m_fxWaveFront", front.GetComponent<SpriteRenderer>(), "m_frequenceSinus", 1f, "m_amplitudeSinus", 0.2f, "m_speedWheel", 500f,
            "m_sizeFrontWave", 1.5f, "m_amplitudeSinusRotation", 3f, "m_frequenceSinusRotation", 0.5f);
    }

    /// <summary>The big wave: one pass from the left of the village to its right along the bottom rows.</summary>
    static void LayoutBigWave()
    {
        var rail = New("WaveRail");
        var start = New("WaveNodeStart", rail.transform, -35, 0);
        New("WaveNodeMiddle", rail.transform, 25, 0);
        New("WaveNodeEnd", rail.transform, 85, 0);
        var railComponent = Add<Rail>(rail, "m_baseNode", start, "m_railModeType", E_RailModeType.Mode_1Cycle,
            "m_nodes", rail.GetComponentsInChildren<Transform>().Skip(1).Select(t => Add<NodeRail>(t.gameObject)).ToList());

        var wave = New("BigWave", null, -35, 0);
        Add<SpriteRenderer>(wave).sprite = Sprite("BigWave");
        Box(wave, 4, 8, 0, 4, true);
        Add<BigWave>(wave, "m_focusPointCamera", New("WaveFocus", wave.transform, 0, 10).transform, "m_rail", railComponent,
            "m_speed", 0.4f, "m_waveLevel", 0, "m_sizePerLevel", new List<float> { 1f, 1.5f, 2f });
    }
}

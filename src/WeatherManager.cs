/*
 * Sets the outdoor look from the chosen weather and the current part of the day. On each DayCycle
 * day start, a random weather type is picked from m_typeToGenerate. Its numeric value indexes both
 * m_datas and the child to keep active, and ApplyLightValue applies its light intensity,
 * saturation and sky color. Day-part changes run the same method to update the light colors and
 * the night background. OnValidate keeps each data entry's type equal to its list index so the two
 * lookups agree.
 */
using Com.Diluvian.DayCycleHandling;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering.Universal;

[System.Serializable]
public class DictionaryDayPartRatio : SerializableDictionary<E_DayPart, float> { }

[System.Serializable]
public class DictionaryDayPartColor : SerializableDictionary<E_DayPart, Color> { }

[System.Serializable]
public class WeatherData
{
    [SerializeField] public E_WeatherType m_type;

    [SerializeField] public float m_lightIntensity;
    [SerializeField] public float m_postProcessSaturation;
    [SerializeField] public Color m_skyColor;
}

public class WeatherManager : MonoBehaviour
{
    /// <summary>
    /// Weather types that random and forced picks can use; keys 1 to 7 in Update select its first
    /// seven entries.
    /// </summary>
    [SerializeField] E_WeatherType[] m_typeToGenerate;

    [SerializeField] private UnityEngine.Rendering.Volume m_volume;        
    [SerializeField] private SpriteRenderer m_sky;        
    [SerializeField] private Material m_materialBackground;        
    [SerializeField] private Color m_colorNightLandscape;

    [SerializeField] private Light2D m_globalLightExterior;        
    [SerializeField] private Light2D m_wallLightExterior;        

    /// <summary>
    /// Light color per day part; OnValidate keeps one entry per E_DayPart value.
    /// </summary>
    [SerializeField] public DictionaryDayPartColor m_dictionaryDayPartColor;

    [SerializeField] private List<WeatherData> m_datas;
    [SerializeField] private Gradient m_gradient;
    private GradientColorKey[] m_gradientColorKeyColors;
    private GradientAlphaKey[] m_gradientColorKeyAlphas;


    [SerializeField] private int m_currentIndexDatas;
    [SerializeField] private WeatherData m_currentData;


    #region DayPart
    private int m_numberDayPart;
    private E_DayPart m_currentDayPart;
    #endregion DayPart


    private void Awake()
    {
        DayCycle.OnDayStart += OnDayStart;
        DayCycle.OnEnterDayPart += OnDayPartChange;
    }
    private void OnDestroy()
    {
        DayCycle.OnDayStart -= OnDayStart;
        DayCycle.OnEnterDayPart -= OnDayPartChange;
    }


    private void OnDayStart()
    {
        GetRandomWeather();
    }
    private void OnDayPartChange(E_DayPart dayPart)
    {
        m_currentDayPart = dayPart;

        // Before any weather is picked, this uses m_currentData as set in the inspector.
        ApplyLightValue();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {            
            ForceWeather(0);
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {            
            ForceWeather(1);
        }        
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {            
            ForceWeather(2);
        }        
        if (Input.GetKeyDown(KeyCode.Alpha4))
        {            
            ForceWeather(3);
        }        
        if (Input.GetKeyDown(KeyCode.Alpha5))
        {            
            ForceWeather(4);
        }        
        if (Input.GetKeyDown(KeyCode.Alpha6))
        {            
            ForceWeather(5);
        }        
        if (Input.GetKeyDown(KeyCode.Alpha7))
        {            
            ForceWeather(6);
        }
    }

    private void ForceWeather(int indexForced)
    {
        m_currentIndexDatas = (int)m_typeToGenerate[indexForced];
        m_currentData = m_datas[m_currentIndexDatas];

        foreach (Transform t in transform)
            t.gameObject.SetActive(false);

        // Only the child at the weather's index stays active, so children must be ordered like
        // E_WeatherType.
        transform.GetChild(m_currentIndexDatas).gameObject.SetActive(true);

        ApplyLightValue();

    }


    private void ApplyLightValue()
    {
        m_globalLightExterior.intensity = m_wallLightExterior.intensity = m_currentData.m_lightIntensity;

        m_globalLightExterior.color = m_dictionaryDayPartColor[m_currentDayPart];
        // The wall light sits halfway to white: a global color of (0.2, 0.4, 0.8) gives (0.6, 0.7,
        // 0.9).
        m_wallLightExterior.color = Color.Lerp(m_globalLightExterior.color, Color.white, .5f);

        ColorAdjustments colorAdjustments;
        // The volume profile needs a ColorAdjustments override for the saturation step to find
        // one.
        m_volume.profile.TryGet(out colorAdjustments);
        colorAdjustments.saturation.Override(m_currentData.m_postProcessSaturation);

        m_sky.color = m_currentData.m_skyColor;

        // The background material is tinted only at night and reset to white in every other part
        // of the day.
        if (m_currentDayPart == E_DayPart.Night)
            m_materialBackground.color = m_colorNightLandscape;
        else
            m_materialBackground.color = Color.white;
    }
    [ContextMenu("GetRandomWeather")]
    private void GetRandomWeather()
    {
        // Random.Range with ints never returns the length, so any listed type can be drawn.
        m_currentIndexDatas = (int)m_typeToGenerate[UnityEngine.Random.Range(0, m_typeToGenerate.Length)];
        m_currentData = m_datas[m_currentIndexDatas];

        foreach (Transform t in transform)
            t.gameObject.SetActive(false);

        transform.GetChild(m_currentIndexDatas).gameObject.SetActive(true);

        ApplyLightValue();
    }

    private void OnValidate()
    {
        for (int i = 0; i < m_datas.Count; i++)
        {
            // Entry i is tagged as weather type i, replacing whatever type it had before.
            m_datas[i].m_type = (E_WeatherType)i;
        }


        m_numberDayPart = System.Enum.GetNames(typeof(E_DayPart)).Length;
        // When the entry count differs from the number of day parts, every color is reset to
        // white; three entries against four day parts give four white entries.
        if (m_dictionaryDayPartColor.Count != m_numberDayPart)
        {
            m_dictionaryDayPartColor = new DictionaryDayPartColor();
            for (int i = 0; i < m_numberDayPart; i++)
            {
                m_dictionaryDayPartColor.Add((E_DayPart)i, Color.white);
            }
        }
    }
}

/*
 * Holds the serializable settings for one container of water-line waves: sorting, colour, start
 * position, sine phase and height, movement speed, start delay and its wave transforms.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WaterLineContainerData
{
    public string m_sortingLayer = "Default";
    public int m_sortingOrder = 0;

    /// <summary>
    /// These values are hidden in the Inspector but still serialized.
    /// </summary>
    [SerializeField, HideInInspector] public Color m_color = default;
    [SerializeField, HideInInspector] public Vector3 m_initialPosition = default;
    [SerializeField, HideInInspector] public float m_angleSinusStart = default;

    public float m_positionZContainer = default;
    public float m_speedContainer = default;

    public float m_frequenceSinusHeight;
    public float m_amplitudeSinusHeight;

    [HideInInspector] public List<Transform> m_waves = new List<Transform>();
    public float m_delayStart = 0f;
}

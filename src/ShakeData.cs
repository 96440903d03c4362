/*
 * Base shake asset storing an intensity and a duration, both exposed read-only and extended by
 * other shake data types.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShakeData", menuName = "Effect/Shake/Shake Data", order = 1)]
public class ShakeData : ScriptableObject
{
    /// <summary>
    /// The inspector keeps intensity between 0 and 5.
    /// </summary>
    [SerializeField]
    [Range(0, 5)]
    [Tooltip("Use Amplitude for Spring Shakes")]
    private float _intensity = 1f;
    [SerializeField] private float _duration;

    public float Duration => _duration;
    public float Intensity => _intensity;
}

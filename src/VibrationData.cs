/*
 * Vibration asset storing an intensity and a duration, both read through properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "VibrationData", menuName = "Effect/Vibration/Vibration Data", order = 1)]
public class VibrationData : ScriptableObject
{
    /// <summary>
    /// The inspector slider limits intensity to between 0 and 5, starting at 1.
    /// </summary>
    [SerializeField]
    [Range(0, 5)]
    [Tooltip("Use Intensity for the Vibration")]
    private float _intensity = 1f;
  
    [SerializeField] private float _duration;

    public float Duration => _duration;
    public float Intensity => _intensity;
}

/*
 * Slow-motion asset with a time scale, a flag for ending after a set time, and that duration, all
 * held as public fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SlowMotionData", menuName = "Effect/Other Effects/Slow Motion Data", order = 1)]
public class SlowMotionData : ScriptableObject
{
    [SerializeField] public float _TimeScaleSlowMotion;
    [SerializeField] public bool _UseTimeToEndSlowMotion;
    [SerializeField] public float _Duration;
}

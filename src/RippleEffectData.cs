/*
 * Asset holding tunable ripple settings: a wave curve, refraction and reflection strengths,
 * duration, wave speed, drop interval and reflection color.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RippleEffectData", menuName = "Effect/Other Effects/Ripple Effect Data", order = 1)]
public class RippleEffectData : ScriptableObject
{
    [SerializeField] public AnimationCurve _waveForm;
    [SerializeField] public float _refractionStrength = 0.209f;
    [SerializeField] public float _duration = 0.01f;
    [SerializeField] public float _reflectionStrength = 0.145f;
    [SerializeField] public float _waveSpeed = 1.47f;
    [SerializeField] public float _dropInterval = 0.5f;
    [SerializeField] public Color _reflectionColor = Color.grey;

    /// <summary>
    /// These read-only properties return the fields as they are, and because the fields are public,
    /// other code can still write them directly.
    /// </summary>
    public AnimationCurve WaveForm => _waveForm;
    public float RefractionStrength => _refractionStrength;
    public float Duration => _duration;
    public float ReflectionStrength => _reflectionStrength;
    public float WaveSpeed => _waveSpeed;
    public float DropInterval => _dropInterval;
    public Color ReflectionColor => _reflectionColor;
}

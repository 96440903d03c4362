/*
 * Spring zoom asset holding a curve, an amplitude and a duration, each read through a property.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpringZoomData", menuName = "Effect/Zoom/Spring Zoom Data", order = 1)]
public class SpringZoomData : ScriptableObject
{
    [SerializeField] [Tooltip("Curve of the Shake")]
    private AnimationCurve _springCurve;
    /// <summary>
    /// The inspector slider keeps amplitude between 0.01 and 10, so it cannot be set to zero from
    /// the editor.
    /// </summary>
    [SerializeField] 
    [Range(0.01f, 10)]
    [Tooltip("Use Amplitude for Spring Shakes")]
    private float _amplitude = 1f;
    [SerializeField] private float _duration;

    public AnimationCurve SpringCurve => _springCurve;
    public float Amplitude => _amplitude;
    public float Duration => _duration;
}

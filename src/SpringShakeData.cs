/*
 * Spring shake asset that adds a curve and an E_SpringShakeType to the inherited intensity and
 * duration.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SpringShakeData", menuName = "Effect/Shake/Spring Shake Data", order = 1)]
public class SpringShakeData : ShakeData
{
    [SerializeField] [Tooltip("Curve of the Shake")]
    private AnimationCurve _springCurve;
    [SerializeField] private E_SpringShakeType _springShakeType;

    public AnimationCurve SpringCurve => _springCurve;
    public E_SpringShakeType SpringShakeType => _springShakeType;
}

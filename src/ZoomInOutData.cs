/*
 * Zoom asset storing a target camera height, which defaults to 10, and a duration.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ZoomInOutData", menuName = "Effect/Zoom/Zoom In Out Data", order = 1)]
public class ZoomInOutData : ScriptableObject
{
    [SerializeField] private float _heightCamera = 10f;
    /// <summary>
    /// Duration has no default, so new assets start at zero.
    /// </summary>
    [SerializeField] private float _duration;


    public float HeightCamera => _heightCamera;
    public float Duration => _duration;
}

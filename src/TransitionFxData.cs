/*
 * Transition asset holding a reverse flag, the fade duration, the gap between fades and the wait
 * after fading in, plus separate mask textures for fading out and fading in.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "TransitionFxData", menuName = "Effect/Other Effects/Transition Fx Data", order = 1)]
public class TransitionFxData : ScriptableObject
{
    /// <summary>
    /// This defaults to one, while the other durations start at zero.
    /// </summary>
    [SerializeField] public float _durationAfterFadeIn = 1;
    
    [SerializeField] public bool _reverseFade;
    [SerializeField] public float _duration;
    [SerializeField] public float _durationBetweenFade;
    [SerializeField] public Texture2D _maskFadeOut;
    [SerializeField] public Texture2D _maskFadeIn;

    public bool ReverseFade => _reverseFade;
    public float Duration => _duration;
    public float DurationBetweenFade => _durationBetweenFade;
    public float DurationAfterFadeIn => _durationAfterFadeIn;
    public Texture2D MaskFadeOut => _maskFadeOut;
    public Texture2D MaskFadeIn => _maskFadeIn;
}

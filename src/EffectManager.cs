/*
 * Keeps the first instance in the static field; any later copy destroys its whole game object in
 * Awake.
 */
using UnityEngine;

/// <summary>
/// Scene singleton giving access to the effect helpers.
/// </summary>
public class EffectManager : MonoBehaviour
{
    private static EffectManager _instance = null;
    public static EffectManager Instance => _instance;

    [SerializeField] private OtherEffectsManager m_otherEffectsManager = null;
    public OtherEffectsManager OtherEffectsManager => m_otherEffectsManager;

    private void Awake()
    {
        if (_instance)
        {
            Destroy(gameObject);
            return;
        }
        _instance = this;
    }

    private void OnDestroy()
    {
        // Only the kept instance clears the field, so destroying a copy cannot clear it.
        if (this == _instance)
        {
            _instance = null;
        }
    }
}

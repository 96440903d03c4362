using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Effects on the scene's post-process volume.
/// </summary>
public class OtherEffectsManager : MonoBehaviour
{
    [SerializeField] private Volume m_volume = null;
    [SerializeField] private float m_bloomPeak = 5f;
    [SerializeField] private float m_bloomDuration = 0.5f;

    private Coroutine m_bloomRoutine;
    private float m_bloomBase;

    /// <summary>
    /// The bloom flashes up to its peak and fades back to its value before the first flash; a new
    /// flash restarts the fade.
    /// </summary>
    public void BloomFader()
    {
        if (!m_volume.profile.TryGet(out Bloom bloom))
            return;

        if (m_bloomRoutine != null)
        {
            StopCoroutine(m_bloomRoutine);
        }
        else
        {
            m_bloomBase = bloom.intensity.value;
        }
        m_bloomRoutine = StartCoroutine(FadeBloom(bloom));
    }

    private IEnumerator FadeBloom(Bloom bloom)
    {
        for (float elapsed = 0; elapsed < m_bloomDuration; elapsed += Time.deltaTime)
        {
            bloom.intensity.value = Mathf.Lerp(m_bloomPeak, m_bloomBase, elapsed / m_bloomDuration);
            yield return null;
        }
        bloom.intensity.value = m_bloomBase;
        m_bloomRoutine = null;
    }
}

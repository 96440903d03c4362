using System.Collections;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;

/// <summary>
/// Effects on the scene's post-process volume.
/// </summary>
public class OtherEffectsManager : MonoBehaviour
{
    [SerializeField] private Volume m_Volume = null;
    [SerializeField] private float m_BloomPeak = 5f;
    [SerializeField] private float m_BloomDuration = 0.5f;

    private Coroutine m_BloomRoutine;
    private float m_BloomBase;

    /// <summary>
    /// The bloom flashes up to its peak and fades back to its value before the first flash; a new
    /// flash restarts the fade.
    /// </summary>
    public void BloomFader()
    {
        if (!m_Volume.profile.TryGet(out Bloom bloom))
            return;

        if (m_BloomRoutine != null)
        {
            StopCoroutine(m_BloomRoutine);
        }
        else
        {
            m_BloomBase = bloom.intensity.value;
        }
        m_BloomRoutine = StartCoroutine(FadeBloom(bloom));
    }

    private IEnumerator FadeBloom(Bloom bloom)
    {
        for (float elapsed = 0; elapsed < m_BloomDuration; elapsed += Time.deltaTime)
        {
            bloom.intensity.value = Mathf.Lerp(m_BloomPeak, m_BloomBase, elapsed / m_BloomDuration);
            yield return null;
        }
        bloom.intensity.value = m_BloomBase;
        m_BloomRoutine = null;
    }
}

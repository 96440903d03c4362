/*
 * Loops the sprites of a sprite bank on a SpriteRenderer. After an optional delay counted in
 * Update calls, the sprite index is derived from time elapsed since the delay ended, so speed does
 * not depend on frame rate. The sprite is reassigned only when the index changes.
 */
using UnityEngine;

public class SpriteAnimator : MonoBehaviour
{
    #region Global Data
    [Header("Global Datas")]
    [SerializeField]
    protected SpriteRenderer m_renderer;
    [SerializeField]
    private SO_SpriteBank m_spriteBank;

    #endregion

    #region Wait Management

    [Header("Delay")]
    [SerializeField]
    private float m_delayFrameBeforeStart;
    private bool m_hasFinishWaitDelay;
    private int m_elapsedFrameDelay;
    #endregion

    #region Mode 1 Frame = 1 Sprite
    [Header("Animation Speed")]
    [SerializeField]
    private float m_speedFrame;
    //static
    private static float m_frameDurationAbsolute = 0.016f;

    #endregion

    #region Datas
    private float m_startTime;
    protected int m_indexSprite = 0;
    private int m_lastIndexSprite;
    #endregion

    #region Basics of Behaviour

    private void OnEnable()
    {
        // With a zero delay, the wait is skipped and m_startTime is not reset here, so timing
        // counts from its current value.
        m_hasFinishWaitDelay = m_delayFrameBeforeStart == 0;
        m_elapsedFrameDelay = 0;
    }

    private void Update()
    {
        if (!m_hasFinishWaitDelay)
        {
            m_elapsedFrameDelay++;
            if (m_elapsedFrameDelay >= m_delayFrameBeforeStart)
            {
                m_startTime = Time.time;
                m_hasFinishWaitDelay = true;
            }
        }
        else
        {
            //Compute index of the sprite from the sheet
            m_indexSprite = (int)(((Time.time - m_startTime) / m_frameDurationAbsolute * m_speedFrame) % m_spriteBank.sprites.Count);

            if (m_lastIndexSprite != m_indexSprite)
            {
                SwitchSprite();
            }

            m_lastIndexSprite = m_indexSprite;
        }
    }

    protected virtual void SwitchSprite()
    {
        m_renderer.sprite = m_spriteBank.sprites[m_indexSprite];
    }

    #endregion

    #region Search

    protected virtual void OnValidate()
    {
        if (m_renderer == null)
        {
            m_renderer = GetComponent<SpriteRenderer>();
        }


    }
    #endregion

}

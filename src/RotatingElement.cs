/*
 * Spins its transform about the back axis, adding speed × direction × frame time to an angle each
 * frame. OnEndCycle is raised when the angle passes a full turn either way, and the angle restarts
 * at zero on each enable. Ratio is a separate value whose setter, usable only by subclasses,
 * raises OnRatioEvolve.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class RotatingElement : MonoBehaviour
{
    #region Parameters

    [SerializeField]
    private float m_speed;
    [SerializeField]
    private float m_angle;

    [SerializeField]
    private UnityEvent OnEndCycle;

    [SerializeField]
    private E_RotationDirection m_rotationDirection = E_RotationDirection.Clockwise;

    [Serializable]
    public class FloatEvent : UnityEvent<float> { }
    [SerializeField]
    protected FloatEvent OnRatioEvolve = new FloatEvent(); 

    #endregion

    #region Update Datas

    protected float m_ratio;
    public float Speed
    {
        set
        {
            m_speed = value;
        }
    }

    public E_RotationDirection RotationDirection
    {
        set
        {
            m_rotationDirection = value;
        }
    }

    public float Ratio
    {
        get
        {
            return m_ratio;
        }

        protected set
        {
            m_ratio = value;

            OnRatioEvolve.Invoke(value);
        }
    }

    #endregion

    #region Basics Mechanism

    private void OnEnable()
    {
        m_angle = 0;
    }

    private void Update()
    {
        // The wrap is checked before this frame's step is added, so the event fires one frame
        // after crossing. The remainder keeps its sign: 365 becomes 5, and -365 becomes -5.
        if (m_angle > 360 || m_angle < -360)
        {
            m_angle = m_angle % 360;
            OnEndCycle?.Invoke();
        }

        // The direction enum is cast to an int and used as a multiplier on the angle step.
        m_angle += Time.deltaTime * m_speed * (int)m_rotationDirection;

        transform.rotation = Quaternion.AngleAxis(m_angle, Vector3.back);
    }
    #endregion

}

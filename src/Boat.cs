/*
 * Moves a boat along a Rail under a per-frame delegate that switches between two modes: waiting
 * (bobbing and rocking in place) and travelling (advancing along the rail with wake effects).
 * OnEnable must run before Update, because it assigns the delegate that Update calls every frame.
 * Pressing B resets the rail and travel progress and switches to travel; leaving the 0–1 progress
 * range stops the effects and returns to waiting at the boat's current position.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Rendering.Universal;

public class Boat : MonoBehaviour
{


    [SerializeField] private float m_speed = default;
    [SerializeField] private Rail m_rail = default;

    private float m_ratio = default;
    private bool m_hasFinishTravel = default;
    private Vector3 m_newPos = default;

    [SerializeField] public AnimationCurve m_speedCurve;

    [Header("Wheel")]
    [SerializeField] private RotatingElement m_wheel = default;
    [SerializeField] private float m_maxAngleWheeling;

    [Header("FXs")]
    [SerializeField] private ParticleSystem m_emitterBack = default;
    [SerializeField] private int m_maxParticlesToSpawn;
    [SerializeField] private SpriteRenderer m_fxWaveFront;
    private Vector3 m_offsetFxFront = default;


    [Header("Bobbling Movement")]
    [SerializeField] public float m_frequenceSinus = 1f;
    [SerializeField] public float m_amplitudeSinus = 1f;

    [SerializeField] private float m_speedWheel = 5000f;
    [SerializeField] private float m_sizeFrontWave = 1.5f;

    [Header("Rotation Movement")]
    [SerializeField] private float m_smoothTimeRotation = 2f;
    private float m_velocityResetRotation = default;
    private float m_deltaCurve = default;
    private float m_lastCurveValue = default;

    [Header("Bobbling Rotation Wait")]
    [SerializeField] private float m_amplitudeSinusRotation = 45f;
    [SerializeField] private float m_frequenceSinusRotation = 0.5f;

    private System.Action m_doAction = default;
    private Vector3 m_startPos = default;

    public float Speed { set => m_speed = value; }

    private void OnEnable()
    {
        SetModeWait();
        // Captured once while the boat is at rest, so the front wave keeps this fixed offset from
        // the rail position during travel.
        m_offsetFxFront = m_fxWaveFront.transform.position - transform.position;
    }

    private void StartBoat()
    {
        m_ratio = 0f;
        m_rail.ResetRail();
        m_hasFinishTravel = false;
        SetModeTravel();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            StartBoat();
        }

        // Set by SetModeWait or SetModeTravel.
        m_doAction();
    }

    #region WAIT STATE

    private void SetModeWait()
    {

        m_fxWaveFront.gameObject.SetActive(false);
        m_doAction = DoActionWait;
        // The wait bobbing is centred on wherever the boat stands when this runs.
        m_startPos = transform.position;
    }

    private void DoActionWait()
    {
        transform.position = ComputeBobbling(m_startPos);
        transform.rotation = Quaternion.AngleAxis(m_amplitudeSinusRotation * Mathf.Sin(Time.time * m_frequenceSinusRotation), Vector3.forward);
    }

    #endregion

    #region TRAVEL STATE

    private void SetModeTravel()
    {

        m_fxWaveFront.gameObject.SetActive(true);
        m_doAction = DoActionTravel;
    }

    private void DoActionTravel()
    {
        // Progress grows by the curve value at the current progress, so a curve at zero where it
        // is sampled stalls the boat. Example: speed 0.2, curve 1, 60 fps adds about 0.0033 per
        // frame, about 5 seconds for the full rail.
        m_ratio += Time.deltaTime * m_speed * m_speedCurve.Evaluate(m_ratio);
        m_newPos = m_rail.ComputeRailPositionRatio(m_ratio, ref m_hasFinishTravel);

        transform.position = ComputeBobbling(m_newPos);

        m_fxWaveFront.transform.position = m_newPos + m_offsetFxFront;

        // Wheel
        m_wheel.Speed = m_speed * m_speedWheel * m_speedCurve.Evaluate(m_ratio);

        // FX
        m_emitterBack.startSpeed = 6.72f * m_speedCurve.Evaluate(m_ratio);

        // Rotation
        m_deltaCurve += m_speedCurve.Evaluate(m_ratio) - m_lastCurveValue;
        // Pulls the tilt back to level over the smoothing time once the curve stops changing.
        m_deltaCurve = Mathf.SmoothDamp(m_deltaCurve, 0f, ref m_velocityResetRotation, m_smoothTimeRotation);
        transform.rotation = Quaternion.AngleAxis(m_deltaCurve * m_maxAngleWheeling, Vector3.forward);
        m_lastCurveValue = m_speedCurve.Evaluate(m_ratio);

        // Width stays fixed while height follows the current curve value.
        m_fxWaveFront.transform.localScale = m_lastCurveValue * Vector3.up * m_sizeFrontWave + Vector3.right * m_sizeFrontWave;

        if (m_ratio > 1f || m_ratio < 0f)
        {
            m_wheel.Speed = 0f;

            m_emitterBack.Stop();

            // Travel ends as soon as progress leaves 0–1.
            SetModeWait();
        }
        else
        {
            // Example: 20 max particles and a curve value of 0.37 emit 7 this frame.
            m_emitterBack.Emit(Mathf.FloorToInt(m_maxParticlesToSpawn * m_speedCurve.Evaluate(m_ratio)));
        }

        m_lastCurveValue = m_speedCurve.Evaluate(m_ratio);
    }

    private Vector3 ComputeBobbling(Vector3 currentPosition)
    {
        // Uses Time.time, so the bobbing phase stays continuous across mode switches.
        currentPosition.y += m_amplitudeSinus * Mathf.Sin(Time.time * m_frequenceSinus);
        return currentPosition;
    }

    #endregion

}

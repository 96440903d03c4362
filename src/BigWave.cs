/*
 * Once the W key is pressed, the wave resets its rail and asks the camera to move to its focus
 * point. When that transition ends, the wave travels along the rail each frame while the camera
 * follows it, and it calls HitRoom on any Room it touches. The rail's end-of-travel event stops
 * the motion and puts the camera back in move mode, so activeWave is the switch these callbacks
 * share.
 */
using System.Collections.Generic;
using UnityEngine;

public class BigWave : MonoBehaviour
{
    [Header("Component")]
    [SerializeField] private Transform m_focusPointCamera;

    [Header("Rail & Position")]
    [SerializeField] private Rail m_rail;
    [SerializeField] private float m_speed;
    private float m_elapsedTime;
    private Vector3 m_newPos;
    private Vector3 m_newLocalPos = Vector3.zero;

    [Header("BigWave Attack")]
    [SerializeField] private int m_waveLevel;
    [SerializeField] private List<float> m_sizePerLevel = new List<float>();

    private bool activeWave = false;

    private MainCamera m_cameraInstance;

    void Start()
    {
        m_rail.OnEndTravel += OnEndTravel;
    }

    private void OnDestroy()
    {
        m_rail.OnEndTravel -= OnEndTravel;
    }

    private void OnEnable()
    {
        // m_waveLevel must be a valid index into m_sizePerLevel, and the chosen value scales all
        // three axes alike.
        transform.localScale = m_sizePerLevel[m_waveLevel] * Vector3.one;
        m_newLocalPos = transform.localPosition;
        m_elapsedTime = 0;

        m_cameraInstance = GameManager.Instance.MainCamera;
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.W))
        {
            m_elapsedTime = 0;
            m_rail.ResetRail();

            m_cameraInstance.SetModeTransition(m_focusPointCamera.position, m_cameraInstance.ZoomDistanceMax, OnEndTransitionCamera);
        }

        if (activeWave)
        {
            m_newPos += Vector3.right * m_speed * Time.deltaTime;

            // The ratio wraps before it advances, so it can pass 1 for one frame. At speed 0.5 and
            // a 0.02 s frame it grows 0.01 per frame: 0.995 becomes 1.005, then resets to 0 and
            // reaches 0.01 on the next frame.
            if (m_elapsedTime >= 1)
            {
                m_elapsedTime = 0;
            }
            m_elapsedTime += Time.deltaTime * m_speed;
            m_newPos = m_rail.ComputeRailPositionRatio(m_elapsedTime);

            transform.position = m_newPos;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Room>() != null)
        {
            collision.GetComponent<Room>().HitRoom();
        }
    }

    private void OnEndTransitionCamera()
    {
        activeWave = true;
        m_cameraInstance.SetModeFollowTarget(m_focusPointCamera, m_cameraInstance.ZoomDistanceMax);
    }
    private void OnEndTravel()
    {
        activeWave = false;
        m_cameraInstance.SetModeMove();
    }

}

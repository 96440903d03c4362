/*
 * Resolves a start and an end world position from inspector settings, where each is either a fixed
 * vector or the live position of a referenced transform.
 */
using UnityEngine;

public class PositionFader : MonoBehaviour
{
    [SerializeField] private bool m_useTransformStartPos = false;
    [SerializeField] private bool m_useTransformEndPos = false;
    [SerializeField] [HideInInspector] private Transform m_startPosTransform;
    [SerializeField] [HideInInspector] private Transform m_endPosTransform;
    [SerializeField] [HideInInspector] private Vector3 m_startPos;
    [SerializeField] [HideInInspector] private Vector3 m_endPos;
    [SerializeField] private bool m_useThisTransformAsStartPos = true;
    private float m_speed = 1f;

    /// <summary>
    /// When m_useThisTransformAsStartPos is true, this object's own position wins and the other
    /// start settings are ignored; otherwise m_useTransformStartPos chooses m_startPosTransform
    /// over m_startPos. The value is recomputed on every read, so a moving transform gives its
    /// current position.
    /// </summary>
    private Vector3 StartPos => !m_useThisTransformAsStartPos
        ? m_useTransformStartPos ? m_startPosTransform.position : m_startPos
        : transform.position;

    /// <summary>
    /// m_endPosTransform has to be assigned whenever m_useTransformEndPos is true.
    /// </summary>
    private Vector3 EndPos => m_useTransformEndPos ? m_endPosTransform.position : m_endPos;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}

/*
 * Moves a point along a chain of node positions, one section at a time. Each call interpolates by
 * a ratio between the current section's two nodes. A ratio of 1 or more, or below 0, steps the
 * section index and recomputes the section. Yoyo mode reverses direction at an end. One-cycle mode
 * pins the point to the end node. OnEndTravel is raised when no next node exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Rail : MonoBehaviour
{
    [SerializeField]
    private GameObject m_baseNode;
    [SerializeField]
    private List<NodeRail> m_nodes = new List<NodeRail>();
    /// <summary>
    /// Ends of the current section: A is the node at m_indexSection, and B is the node one step
    /// along direction.
    /// </summary>
    Vector3 m_sectionA;
    Vector3 m_sectionB;

    [SerializeField]
    private E_RailModeType m_railModeType;

    private Vector3 m_currentSection;
    private int direction = 1;
    private int m_indexSection = 0;

    private Vector3 m_objectPositionRailed;

    public GameObject BaseNode { get { return m_baseNode; } }
    public List<NodeRail> Nodes { get { return m_nodes; } }

    private void Start()
    {
        ResetRail();
    }

    /// <summary>
    /// Datas that need to be reset for resetting a rail
    /// </summary>
    public void ResetRail()
    {
        m_indexSection = 0;
        direction = 1;
        ComputeSections();
    }

    public event Action OnEndTravel;
    /// <summary>
    /// Yoyo reversal happens first, then the end check. With 3 nodes and direction 1, index 1 gives
    /// section node1→node2. At index 2, 2+1 &gt;= 3, so the travel ends and the old section is
    /// kept. In yoyo mode, index 2 first flips direction to -1, giving section node2→node1.
    /// </summary>
    void ComputeSections()
    {
        RecomputeDirection();

        if(m_indexSection + direction >= m_nodes.Count)
        {
            EndTravel();
            return;
        }

        m_sectionA = m_nodes[m_indexSection].transform.position;

        m_sectionB = m_nodes[m_indexSection + direction].transform.position;

        m_currentSection = m_sectionB - m_sectionA;
    }

    public Vector3 ComputeRailPositionRatio(float ratio)
    {
        m_objectPositionRailed = m_sectionA + ratio * m_currentSection;

        if (ratio >= 1)
        {
            m_indexSection = Mathf.Clamp(m_indexSection + direction, 0, m_nodes.Count - 1);

            ComputeSections();
        }
        else if(ratio <0f)
        {
            m_indexSection = Mathf.Clamp(m_indexSection - direction, 0, m_nodes.Count - 1);

            ComputeSections();
        }

        //Work for one cycle
        if (m_railModeType == E_RailModeType.Mode_1Cycle && m_indexSection == m_nodes.Count - 1 && direction == 1)
        {
            m_objectPositionRailed = m_sectionB;
        }

        if (m_railModeType == E_RailModeType.Mode_1Cycle && m_indexSection == 0 && direction == -1)
        {
            m_objectPositionRailed = m_sectionA;
        }

        return m_objectPositionRailed;
    }

    /// <summary>
    /// Same stepping as the one-argument overload. It also sets hasFinishTravel to true at a
    /// one-cycle end and never sets it back to false.
    /// </summary>
    public Vector3 ComputeRailPositionRatio(float ratio, ref bool hasFinishTravel)
    {
        m_objectPositionRailed = m_sectionA + ratio * m_currentSection;

        if (ratio >= 1)
        {
            m_indexSection = Mathf.Clamp(m_indexSection + direction, 0, m_nodes.Count - 1);

            ComputeSections();
        }
        else if (ratio < 0f)
        {
            m_indexSection = Mathf.Clamp(m_indexSection - direction, 0, m_nodes.Count - 1);

            ComputeSections();
        }

        //Work for one cycle
        if (m_railModeType == E_RailModeType.Mode_1Cycle && m_indexSection == m_nodes.Count - 1 && direction == 1)
        {
            m_objectPositionRailed = m_sectionB;
            hasFinishTravel = true;
        }
        
        if (m_railModeType == E_RailModeType.Mode_1Cycle && m_indexSection == 0 && direction == -1)
        {
            m_objectPositionRailed = m_sectionA;
            hasFinishTravel = true;

        }


        return m_objectPositionRailed;
    }

    /// <summary>
    /// Only yoyo mode reverses direction. In the other modes, ComputeSections detects the end.
    /// </summary>
    void RecomputeDirection()
    {
        if (direction == 1 && m_indexSection == m_nodes.Count - 1)
        {
            if (m_railModeType == E_RailModeType.Mode_Yoyo)
            {
                direction *= -1;
            }
        }
        else if (direction==-1 && m_indexSection == 0)
        {
            if (m_railModeType == E_RailModeType.Mode_Yoyo)
            {
                direction *= -1;
            }
        }

    }

    void EndTravel()
    {
        OnEndTravel?.Invoke();
    }

}

/*
 * Rail node marker that exposes a color, blue by default.
 */
using UnityEngine;

public class NodeRail : MonoBehaviour
{
    [SerializeField]
    private Color m_nodeColor = Color.blue;

    public Color NodeColor { get { return m_nodeColor; } }
}

/*
 * Makes a character clickable. A click moves the main camera toward a point offset from the
 * character and records it as the selected character. Hovering enlarges it by a factor, and
 * exiting restores the scale captured in Start.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Character_Interactable : Interactable
{
    [SerializeField] public Vector3 m_focusEditorPosition;
    [SerializeField] public Vector3 m_distance;
    [SerializeField] private float m_sizeHover = 1.2f;
    [SerializeField] private BoxCollider2D m_boxCollider2D;
    /// <summary>
    /// Static, so all instances share one selection; each click overwrites it with the last clicked
    /// character.
    /// </summary>
    private static Character_Interactable m_currentCharacterSelected;
    private Vector3 m_startScale;

    private System.Action m_disableDisplayBuild;

    private Vector3 m_focusPosition
    {
        // For example, position (2,0,0) plus offset (0,1,0) gives a focus point of (2,1,0).
        get { return transform.position + m_focusEditorPosition; }
    }

    public override void OnClick()
    {
        base.OnClick();
        Debug.Log("OnClickCharacters");
        GameManager.Instance.MainCamera.SetModeTransition(m_focusPosition, -10f, null);
        m_currentCharacterSelected = this;
    }

    public override void OnHover()
    {
        base.OnHover();
        transform.localScale = m_startScale * m_sizeHover;
    }

    public override void OnExit()
    {
        base.OnExit();
        transform.localScale = m_startScale;
    }

    private void Start()
    {
        m_startScale = this.transform.localScale;
    }

    private void OnValidate()
    {
        if (m_boxCollider2D == null)
        {
            m_boxCollider2D = GetComponent<BoxCollider2D>();
        }
    }
}

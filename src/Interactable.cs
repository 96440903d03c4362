/*
 * Base for clickable objects. Each pointer callback is virtual and logs the event with the
 * object's name only when logging is enabled. Subclasses that call base keep that logging. The
 * required BoxCollider2D is what 2D raycasts hit.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class Interactable : MonoBehaviour, IInteractable
{
    [SerializeField] protected bool m_activeLogInteractable = false;


    public virtual void OnClick()
    {
        if (m_activeLogInteractable)
            Debug.Log("OnClick " + gameObject.name);
    }

    public virtual void OnDoubleClick()
    {
        if (m_activeLogInteractable)
            Debug.Log("OnDoubleClick " + gameObject.name);
    }

    public virtual void OnClickUp()
    {
        if (m_activeLogInteractable)
            Debug.Log("On Click Up " + gameObject.name);
    }

    public virtual void OnExit()
    {
        if (m_activeLogInteractable)
            Debug.Log("OnExit " + gameObject.name);
    }

    public virtual void OnHover()
    {
        if (m_activeLogInteractable)
            Debug.Log("OnHover " + gameObject.name);
    }

    public virtual void OnStayHover()
    {
        // Stay hover logs as a warning, unlike the other callbacks.
        if (m_activeLogInteractable)
            Debug.LogWarning("OnStayHover " + gameObject.name);
    }
}

/*
 * Serves as the base for parts of a room that react to its destruction: Start subscribes
 * OnDestroyRoom to the room's event and OnDestroy unsubscribes it. In the editor, OnValidate fills
 * an unset room from the parent objects, and subclasses extend OnDestroyRoom after calling the
 * base.
 */
using UnityEngine;

public class Room_Component : MonoBehaviour
{
    [SerializeField] protected Room m_room;

    protected RaycastHit2D m_hit2D;
    protected Room m_roomHitted;

    protected virtual void Start()
    {
        m_room.OnDestroyRoom += OnDestroyRoom;
    }

    protected virtual void OnDestroy()
    {
        m_room.OnDestroyRoom -= OnDestroyRoom;
    }

    protected virtual void OnValidate()
    {
        if (m_room == null)
        {
            m_room = GetComponentInParent<Room>();
        }
    }

    protected virtual void OnDestroyRoom()
    {

    }
}

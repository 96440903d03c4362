/*
 * A draggable that is told through 2D collider enter and exit calls what it hovers, and reports
 * the hovered transform.
 */
using UnityEngine;

namespace Com.Common.GUI.DragAndDrop
{
    public interface I_Droppable : I_Draggable
    {
        bool IsOveringEmplacement();
        Transform GetOveredTransform();
        void OnEnterDrop(Collider2D collision);
        void OnExitDrop(Collider2D collision);
    }
}

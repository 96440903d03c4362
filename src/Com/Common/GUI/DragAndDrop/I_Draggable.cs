/*
 * A pointer-interactable object that drag code can move, with hooks for drag start and drag end.
 */
using UnityEngine;

namespace Com.Common.GUI.DragAndDrop
{
    public interface I_Draggable : IInteractable
    {
        Transform GetTransform();
        void SetPosition(Vector3 position);
        void DoStartDrag();
        void DoEndDrag();
    }
}

/*
 * Makes an interactable object draggable by switching the shared PlayerController between modes. A
 * click down puts the player into the drag-and-drop controller, and ending a drag returns it to
 * the classic controller. Subclasses can override the hooks to change how the object moves.
 */
using Com.Common.GUI.Interactables;
using Com.Common.StateMachines;
using UnityEngine;

namespace Com.Common.GUI.DragAndDrop
{
    public class Draggable : FXInteractable, I_Draggable
    {
        // =============================================================================================================
        // DRAG HOOKS
        // =============================================================================================================

        public virtual Transform GetTransform()
        {
            return transform;
        }

        public virtual void SetPosition(Vector3 position)
        {
            transform.position = position;
        }

        public virtual void DoStartDrag()
        {
            Debug.Log("Start Drag " + gameObject.name);
        }

        public virtual void DoDrag(Vector3 position)
        {
            // Only logs and ignores the position, so nothing moves unless an override or caller
            // uses SetPosition.
            Debug.Log("Do Drag " + gameObject.name);
        }

        public virtual void DoEndDrag()
        {
            Debug.Log("End Drag " + gameObject.name);
            // An override that skips this base call leaves the player in drag-and-drop mode.
            PlayerController.Instance.LaunchClassicController();
        }

        protected override void DoClickDown()
        {
            base.DoClickDown();
            // Base click handling runs before the controller switches.
            PlayerController.Instance.LaunchDragAndDropController();
        }
    }
}

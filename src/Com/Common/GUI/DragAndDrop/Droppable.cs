/*
 * Lets a 2D object be dragged onto emplacements. Trigger callbacks record the available
 * emplacement under it and clear it on exit. A click switches the player to the drag-and-drop
 * controller, and ending the drag switches back to the classic controller and enters the recorded
 * emplacement.
 */
using Com.Common.Emplacements;
using UnityEngine;

namespace Com.Common.GUI.DragAndDrop {
    [RequireComponent(typeof(Rigidbody2D))]
    public abstract class Droppable<T> : Occupant<T>, I_Droppable
    {
        /// <summary>
        /// Filled by OnValidate and serialized, so the lookup happens in the editor rather than at
        /// runtime.
        /// </summary>
        [SerializeField, HideInInspector] private Rigidbody2D? m_Body;
        [SerializeField, HideInInspector] private Draggable? m_Draggable;
        private T? m_CurrentObject;
        /// <summary>
        /// Only set when the emplacement reported availability for this object; null when nothing
        /// valid is under it.
        /// </summary>
        private Emplacement<T>? m_Emplacement_Overed;
        private Emplacement<T>? m_Emplacement_Current;

        public Transform GetTransform() {
            return transform;
        }
        
        public void SetPosition(Vector3 position) {
            transform.position = position;
        }

        public void DoStartDrag() {
            
        }

        public void DoDrag(Vector3 position) {
            
        }

        public void DoEndDrag() {
            PlayerController.Instance!.LaunchClassicController();
            // Uses the emplacement recorded at release, so the last accepted overlap wins.
            if (IsOveringEmplacement()) Enter(m_Emplacement_Overed!);
        }

        public bool IsOveringEmplacement() {
            return m_Emplacement_Overed != null;
        }

        /// <summary>
        /// May be null; check IsOveringEmplacement first.
        /// </summary>
        public Transform GetOveredTransform() {
            return m_Emplacement_Overed!.transform;
        }

        public void OnEnterDrop(Collider2D collision) {
            Emplacement<T>? emplacement = collision.GetComponent<Emplacement<T>>();
            
            // Falls back to the parent so colliders on child objects of an emplacement still
            // count.
            if (emplacement == null)
                emplacement = collision.GetComponentInParent<Emplacement<T>>();
            
            if (emplacement == null)
                return;
            if (emplacement.GetAvailability(this))
                m_Emplacement_Overed = emplacement;
        }

        public void OnExitDrop(Collider2D collision) {
            if (collision == null)
                return;
            Emplacement<T>? emplacement  = collision.GetComponent<Emplacement<T>>();
            if (emplacement == null)
                emplacement = collision.GetComponentInParent<Emplacement<T>>();
            // Clears only for the recorded emplacement. After entering A then B, exiting A keeps
            // B.
            if (m_Emplacement_Overed == emplacement)
                m_Emplacement_Overed=null;
        }

        public void OnClick() {
            // DoEndDrag restores the classic controller.
            PlayerController.Instance!.LaunchDragAndDropController();
        }

        public void OnClickUp() {
        }

        public void OnDoubleClick() {
        }

        public void OnHover() {
           
        }

        public void OnStayHover() {
        }

        public void OnExit() {
        }
        
        protected virtual void OnValidate() {
            // Fills only missing references, so the body is made kinematic just when first
            // assigned.
            if (!m_Body) {
                m_Body = GetComponent<Rigidbody2D>();
                m_Body!.bodyType = RigidbodyType2D.Kinematic;
            }  
            
            if (!m_Draggable)
                m_Draggable = GetComponent<Draggable>();
        }
    }
}

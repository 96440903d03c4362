/*
 * Room component that stores resources of one type and mirrors its stock in the UI. It accepts a
 * resource only once the room is completed and the type matches, and it updates the current-stock
 * display as slots fill and empty. Its renderer and counter stay hidden until the room is built.
 * While enabled, it shows a pooled effect when a storable resource is dragged and consumes every
 * stored item when the room is destroyed.
 */
using Com.Common.Emplacements;
using Com.Common.GUI;
using Com.Common.GUI.DragAndDrop;
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.Rooms.Storing
{
    public class StoringRoom : RoomComponent<I_ResourceHandler>
    {
        [SerializeField]
        protected E_ResourceType m_StorageType;
        public E_ResourceType StorageType { get { return m_StorageType; } }
        [SerializeField]
        protected GameObject m_StorageRendrer;
        [SerializeField]
        protected E_PoolEnum m_FxType;

        [SerializeField]
        protected Transform m_FxParent;

        public int CurrentStock { 
            get
            {
                return Occupants.Count;
            } 
        }


        /// <summary>
        /// Sums each occupant's current value. ResourceItem records report 0, so they add nothing
        /// to the total.
        /// </summary>
        public int TotalResourceValue {
            get
            {
                int result = 0;
                foreach (Occupant<I_ResourceHandler> occ in Occupants)
                {
                    result += occ.GetValue().GetValueCurrent();
                }
                return result;
            }
        }

        [SerializeField]
        protected UIValue_Float m_UI_Stock_Current;
        [SerializeField]
        protected UIValue_Float m_UI_Stock_Max;
        [SerializeField]
        protected UIValue_Image m_UI_Stock_Visual;

        /// <summary>
        /// Only the current-stock value is toggled; the max and visual UI are left as they are.
        /// </summary>
        protected void Display(bool display)
        {
            m_StorageRendrer.SetActive(display);
            m_UI_Stock_Current.Show = display;
        }
        
        private void DragAndDropController_OnStartDrag(I_Droppable droppable)
        {
            // Resolves the occupant from the dragged transform. Drags that are not occupants, and
            // resources this room would refuse, spawn no effect.
            Occupant<I_ResourceHandler> resource = droppable.GetTransform().GetComponent<Occupant<I_ResourceHandler>>();
            if (resource != null && GetAvailability(resource))
            {
                // The effect is taken from the pool at the effect anchor and parented to it. It is
                // kept so that OnStopDrag can return it.
                m_currentFx = PoolManager.Instance.ReuseObject(m_FxType, m_FxParent.position, default(Quaternion), null, m_FxParent).GetComponent<PoolObject>();
            }
        }
        private PoolObject m_currentFx;
        private void DragAndDropController_OnStopDrag(I_Droppable droppable)
        {
            // Runs for every drag end, so the effect is returned wherever the drop lands.
            if (m_currentFx)
            {
                m_currentFx.DisposeObject();
                m_currentFx = null;
            }
        }

        protected override bool CheckContainerAvailability(Occupant<I_ResourceHandler> occupant)
        {
            return m_Room.CurrentState == E_RoomState.Completed && occupant.GetValue().GetResourceType() == m_StorageType;
        }

        /// <summary>
        /// The arriving occupant is added to Occupants only after this runs, so one is added.
        /// </summary>
        protected override void DoFillEmplacement(Emplacement<I_ResourceHandler> emplacement)
        {
            m_UI_Stock_Current.Value = CurrentStock + 1;
        }
        protected override void DoEmptyEmplacement(Emplacement<I_ResourceHandler> emplacement)
        {
            // For example, with 3 stored and one leaving, the display shows 2.
            m_UI_Stock_Current.Value = CurrentStock - 1;
        }

        /// <summary>
        /// The stock goes with the room: each item is consumed, so its slot empties and the HUD
        /// counts follow.
        /// </summary>
        private void Room_OnDestroyRoom()
        {
            // Iterates over a copy because consuming an item empties its slot, which changes
            // Occupants during the loop.
            foreach (Occupant<I_ResourceHandler> occupant in Occupants.ToArray())
            {
                occupant.GetValue().ConsumateEntierly();
            }
        }

        public override void OnRoomBuilt()
        {
            Display(true);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_UI_Stock_Current.Value = Occupants.Count;
            // The max equals the number of emplacements whether or not the room is built; for
            // example, 4 slots shows 4.
            m_UI_Stock_Max.Value = Emplacements.Count;
            // Hidden until OnRoomBuilt shows it.
            Display(false);
            DragAndDropController.OnStartDrag += DragAndDropController_OnStartDrag;
            DragAndDropController.OnStopDrag += DragAndDropController_OnStopDrag;
            m_Room.OnDestroyRoom += Room_OnDestroyRoom;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Removes the same three handlers added in OnEnable, so a disabled room neither spawns
            // effects nor reacts to destruction.
            DragAndDropController.OnStartDrag -= DragAndDropController_OnStartDrag;
            DragAndDropController.OnStopDrag -= DragAndDropController_OnStopDrag;
            m_Room.OnDestroyRoom -= Room_OnDestroyRoom;
        }
    }
}

/*
 * Hover handler for the HostingEmplacement on the same object. After the base Interactable
 * handling runs, hovering shows the staying-day counter and leaving hides it.
 */
using Com.Common;
using UnityEngine;

namespace Com.Diluvian.Rooms.Hosting
{
    [RequireComponent(typeof(HostingEmplacement))]
    public class HostableEmplacementInteractable : Interactable
    {
        public override void OnHover()
        {
            base.OnHover();
            m_Emplacement.DisplayStayingDays(true);
        }

        public override void OnExit()
        {
            base.OnExit();
            m_Emplacement.DisplayStayingDays(false);
        }


        /// <summary>
        /// Filled by OnValidate from the required HostingEmplacement on the same object.
        /// </summary>
        [SerializeField]
        [HideInInspector]
        private HostingEmplacement m_Emplacement;

        protected virtual void OnValidate()
        {
            if (!m_Emplacement)
            {
                m_Emplacement = GetComponent<HostingEmplacement>();
            }
        }
    }
}

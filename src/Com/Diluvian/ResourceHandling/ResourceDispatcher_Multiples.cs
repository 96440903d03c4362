/*
 * Dispatcher that holds a list of resources and hands them out one after another. When the current
 * occupant leaves, it is removed from the list and the stock count is updated. The next listed
 * resource then enters, or the dispatcher deactivates once the list is empty.
 */
using Com.Common.Emplacements;
using Com.Diluvian.ResourceHandling;
using UnityEngine;
using UnityEngine.Playables;

namespace Com.Diluvian.ResourceHandling
{
    public class ResourceDispatcher_Multiples : ResourceDispatcher
    {
        [SerializeField]
        protected float m_Offset_Storing = 0.1f;
        [SerializeField]
        protected int m_ResourceStock = 0;

        protected System.Collections.Generic.List<Occupant<I_ResourceHandler>> m_Resources = new System.Collections.Generic.List<Occupant<I_ResourceHandler>>();

        public override void DoEmpty()
        {
            m_Resources.Remove(Occupant);
            m_ResourceStock = m_Resources.Count;
            // base.DoEmpty runs the pending give callback before the next resource enters.
            base.DoEmpty();

            if (m_Resources.Count > 0)
            {
                m_Resources[0].Enter(this);
            }
            else
            {
                SetActive(false);
            }
        } 
    }
}

/*
 * Drop area that accepts only resources whose type equals m_ResourceType. Filling and emptying do
 * nothing here; subclasses such as ResourceDispatcher add that behavior.
 */
using Com.Common.Emplacements;
using Com.Common.GUI.DragAndDrop;
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.ResourceHandling
{
    public class ResourceStock : DropArea<I_ResourceHandler>
    {
        [SerializeField]
        protected E_ResourceType m_ResourceType;

        protected override bool CheckAvailability(Occupant<I_ResourceHandler> occupant)
        {
            return occupant.GetValue().GetResourceType() == m_ResourceType;
        }
        public override void DoEmpty()
        {
        }

        public override void DoFill()
        {
        }
    }
}

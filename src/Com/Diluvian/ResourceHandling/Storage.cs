/*
 * Resource emplacement that accepts any occupant and does nothing when filled or emptied.
 */
using Com.Common.Emplacements;
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.ResourceHandling
{
    public class Storage : Emplacement<I_ResourceHandler>
    {
        protected override bool CheckAvailability(Occupant<I_ResourceHandler> occupant)
        {
            return true;
        }

        public override void DoEmpty()
        {
        }

        public override void DoFill()
        {
        }
    }
}

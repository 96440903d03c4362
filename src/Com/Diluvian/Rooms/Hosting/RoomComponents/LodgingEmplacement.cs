/*
 * Hosting slot that also marks its occupant as lodged on fill and unlodged on empty, before the
 * base day-counter handling runs. It accepts any occupant.
 */
using Com.Common.Emplacements;
using Com.Common.GUI;
using Com.Diluvian.ResourceHandling;
using UnityEngine;

namespace Com.Diluvian.Rooms.Hosting.RoomComponents
{
    public class LodgingEmplacement : HostingEmplacement
    {
        public override void DoFill()
        {
            Occupant.GetValue().SetLodged(true);
            base.DoFill();
        }

        public override void DoEmpty()
        {
            Occupant.GetValue().SetLodged(false);
            base.DoEmpty();
        }

        protected override bool CheckAvailability(Occupant<I_Hostable> occupant)
        {
            return true;
        }
    }
}

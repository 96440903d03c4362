/*
 * Occupation emplacement that accepts every occupant and does nothing extra when filled or
 * emptied.
 */
using Com.Common.Emplacements;

namespace Com.Diluvian.WorkHandling
{
    public class WorkingEmplacement : Emplacement<GlobalDatas.I_OccupationHandler>
    {
        protected override bool CheckAvailability(Occupant<GlobalDatas.I_OccupationHandler> occupant)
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

/*
 * Construction emplacement that accepts every occupant and does nothing when it is filled or
 * emptied.
 */
using Com.Common.Emplacements;
using Com.Diluvian.Rooms;

namespace Com.Diluvian.BuildingHandling.Rooms
{
	public class BuildingEmplacement: Emplacement<E_ConstructionType>
	{
		protected override bool CheckAvailability(Occupant<E_ConstructionType> occupant)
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

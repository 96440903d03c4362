/*
 * Behaviour asset that links a Builder's three events to configurable action lists: starting
 * construction, each build step and room completion. Activate attaches or detaches all three
 * handlers together.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.BuildingHandling.Behaviors
{
	[CreateAssetMenu(menuName = "ActionHandling/Behaviours/Builder")]
	public class SO_BuilderBehavior:SO_Behaviour<Builder>
	{
		[SerializeField] SO_ActionHandler[] m_OnRoomPlaced;
		[SerializeField] SO_ActionHandler[] m_OnBuild;
		[SerializeField] SO_ActionHandler[] m_OnRoomCompleted;

		protected override void Activate(bool activate, Builder component)
		{
			if (activate)
			{
				// OnStartConstructing feeds the room-placed list. Detaching needs the same
				// component, and activating twice runs each list twice per event.
				component.OnStartConstructing += Builder_OnRoomPlaced;
				component.OnBuild += Builder_OnBuild;
				component.OnRoomCompleted += Builder_OnRoomCompleted;
			}
			else
			{
				component.OnStartConstructing -= Builder_OnRoomPlaced;
				component.OnBuild -= Builder_OnBuild;
				component.OnRoomCompleted -= Builder_OnRoomCompleted;
			}
		}

		private void Builder_OnBuild()
		{
			DoActions(m_OnBuild);
		}

		private void Builder_OnRoomCompleted()
		{
			DoActions(m_OnRoomCompleted);
		}

		private void Builder_OnRoomPlaced()
		{
			DoActions(m_OnRoomPlaced);
		}

	}
}

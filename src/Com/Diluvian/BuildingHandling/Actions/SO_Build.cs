/*
 * Builder action asset that calls Build once per run; Build does nothing while no room is in
 * progress.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.BuildingHandling.Actions
{
	[CreateAssetMenu(menuName = "ActionHandling/Actions/Builder/Build")]
	public class SO_Build:SO_ActionHandler<Builder>
	{
		public override void DoAction(Builder component)
		{
			component.Build();
		}
	}
}

/*
 * Requests the resource type given by the construction cost of the builder's current room; a room
 * must be in progress for it to read.
 */
using Com.Diluvian.TradeHandling.Actions;
using UnityEngine;

namespace Com.Diluvian.BuildingHandling.Requests
{
	[CreateAssetMenu (menuName ="ActionHandling/Actions/Builder/Request Construction Material")]
	public class SO_RequestMaterialConstruction:SO_RequestResource<Builder>
	{
		protected override E_ResourceType GetRequestType(Builder component)
		{
			return component.CurrentlyBuildingRoom.CurrentData.GetConstructionCost();
		}
	}
}

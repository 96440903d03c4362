/*
 * Builder action asset with a serialized offer flag; running it leaves the Builder unchanged,
 * because DoAction has an empty body.
 */
using Com.Common.ActionHandling;
using UnityEngine;

namespace Com.Diluvian.BuildingHandling.Actions
{
	[CreateAssetMenu(menuName ="ActionHandling/Actions/Builder/Offer Build")]
	public class SO_OfferBuild:SO_ActionHandler<Builder>
	{
		[SerializeField] private bool m_Offer;

		public override void DoAction(Builder component)
		{

		}
	}
}

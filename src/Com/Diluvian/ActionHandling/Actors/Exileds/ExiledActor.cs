/*
 * Actor that holds a lodging flag and a stay length in days; the day count is virtual so
 * subclasses can react when it changes.
 */
using UnityEngine;
using Com.Common.ActionHandling;
using Com.Diluvian.CharacterHandling.UI;
using Com.Diluvian.GlobalDatas;
using Com.Diluvian.Rooms;
namespace Com.Diluvian.ActionHandling.Actors.Exileds
{
	public class ExiledActor: Actor
	{
		int m_StayingDays;
		bool m_IsLodged;


		public bool IsLodged { get => m_IsLodged; set => m_IsLodged = value; }

		public virtual int CurrentStayingDays { get => m_StayingDays; set => m_StayingDays = value; }

	}

}

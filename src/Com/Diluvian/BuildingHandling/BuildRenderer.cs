/*
 * Room component that accepts builders whose construction type matches the room's state. It plays
 * a pooled particle burst sized to the room on each construction action, when a builder leaves and
 * when the room is built.
 */
using Com.Diluvian.Rooms;
using UnityEngine;
using Com.Common.Emplacements;

namespace Com.Diluvian.BuildingHandling
{
	[RequireComponent(typeof(Room))]

	public class BuildRenderer: RoomComponent<E_ConstructionType>
	{
		[SerializeField] E_PoolEnum m_FXType;
		[SerializeField] Transform m_FXParent;
		[SerializeField,Tooltip("The size in Unity units of a Building Square")] float m_SizeCoef;

		private void Room_OnBuild()
		{
			ParticleSystem FXEffect = PoolManager.Instance.ReuseAndDisposeObjectParticleSystem(m_FXType,
				null,
				m_FXParent.position,
				default,
				null,
				m_FXParent).GetComponent<ParticleSystem>();

			var shape= FXEffect.shape;
			// The emitter shape spans the room: a 3 by 2 room with a coefficient of 1.5 gives a
			// scale of (4.5, 3, 1).
			shape.scale = new Vector3(m_Room.RoomSizeUnit.x * m_SizeCoef, m_Room.RoomSizeUnit.y * m_SizeCoef, 1f);
			FXEffect.Play();
		}

		protected override bool CheckContainerAvailability(Occupant<E_ConstructionType> occupant)
		{
			// A completed room takes no builder; otherwise the room state is cast by number and
			// must equal the occupant's value.
			if (m_Room.CurrentState == E_RoomState.Completed)
			{
				return false;
			}

			return occupant.GetValue() == (E_ConstructionType)m_Room.CurrentState;
		}

		protected override void DoFillEmplacement(Emplacement<E_ConstructionType> emplacement)
		{
		}

		//CALL FX
		protected override void DoEmptyEmplacement(Emplacement<E_ConstructionType> emplacement)
		{

			ParticleSystem FXEffect = PoolManager.Instance.ReuseAndDisposeObjectParticleSystem(m_FXType,
				null,
				m_FXParent.position,
				default,
				null,
				m_FXParent).GetComponent<ParticleSystem>();

			var shape = FXEffect.shape;
			shape.scale = new Vector3(m_Room.RoomSizeUnit.x * m_SizeCoef, m_Room.RoomSizeUnit.y * m_SizeCoef, 1f);
			FXEffect.Play();
		}

		public override void OnRoomBuilt()
		{
			Room_OnBuild();
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			// Each construction action on the room replays the effect while this component is
			// enabled.
			m_Room.OnContructionAction += Room_OnBuild;
		}
		protected override void OnDisable()
		{
			m_Room.OnContructionAction -= Room_OnBuild;
			base.OnDisable();
		}
	}

}

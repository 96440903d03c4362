/*
 * Moves a SortingGroup between an inside and an outside sorting layer, both named after a
 * serialized enum value.
 */
using UnityEngine;

namespace Com.Common.LayerHandling
{
	public class LayerHandler : MonoBehaviour
	{
		[SerializeField] private E_LayerType m_Layer;

		[SerializeField, HideInInspector] protected UnityEngine.Rendering.SortingGroup m_SortingGroup;

		protected int m_OutsideLayer;
		protected int m_InsideLayer;

		private bool m_IsInside;

		protected bool IsInside
		{
			get => m_IsInside;
			set
			{
				m_SortingGroup.sortingLayerID = value ? m_InsideLayer : m_OutsideLayer;
				m_IsInside = value;
			}
		}

		protected virtual void Awake()
		{
			// A value named Hall, for example, maps to the layers Hall_Outside and Hall_Inside;
			// set IsInside only after Awake has filled these IDs.
			m_OutsideLayer = SortingLayer.NameToID(m_Layer + "_Outside");
			m_InsideLayer = SortingLayer.NameToID(m_Layer + "_Inside");
		}

		protected virtual void OnValidate()
		{
			m_SortingGroup= GetComponent<UnityEngine.Rendering.SortingGroup>();
		}
	}
}

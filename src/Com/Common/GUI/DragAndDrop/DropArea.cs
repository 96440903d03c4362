/*
 * Abstract emplacement for drag-and-drop targets; Unity adds a BoxCollider2D, which is stored in a
 * hidden field.
 */
using Com.Common.Emplacements;
using UnityEngine;
namespace Com.Common.GUI.DragAndDrop
{
	[RequireComponent(typeof(BoxCollider2D))]
	public abstract class DropArea<T> : Emplacement<T>
	{
		[SerializeField, HideInInspector] BoxCollider2D m_Collider;
	}

}

/*
 * Serializable wrapper that shows, hides and moves one assigned UI GameObject through its own
 * active flag and its world position.
 */
using System;
using UnityEngine;

namespace Com.Common.GUI
{
	[Serializable]
	public class UIValue
	{
		[SerializeField] protected GameObject m_Renderer;

		public bool Show { get => m_Renderer.activeSelf; set=> m_Renderer.SetActive(value); }

		public Vector3 Position { get => m_Renderer.transform.position; set => m_Renderer.transform.position = value; }
	}

}

/*
 * Toggles a list of GameObjects on and off each time the configured key, E by default, is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Com.Common.GUI.HideGUI
{
	public class GUIHider : MonoBehaviour
	{
		[SerializeField] private GameObject[] m_ObjectsToHide = default;
		[SerializeField] private KeyCode m_KeyCode = KeyCode.E;

		private bool m_IsShown = true;
		private void Update()
		{
			if (Input.GetKeyDown(m_KeyCode))
			{
				// The flag starts true, so the first press hides every listed object; it counts
				// presses and never reads each object's real active state.
				m_IsShown = !m_IsShown;
				for (int i = 0; i < m_ObjectsToHide.Length; i++)
				{
					m_ObjectsToHide[i].SetActive(m_IsShown);
				}
			}
		}
	}
}

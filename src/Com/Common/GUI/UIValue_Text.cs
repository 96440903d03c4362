/*
 * Text display: the Text setter hides the element for an empty string and shows it otherwise,
 * while SetValue changes only the text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Com.Common.GUI
{
	[Serializable]
	public class UIValue_Text:UIValue
	{
		[SerializeField] protected Text m_Text;

		public string Text
		{
			get => m_Text.text;
			set
			{
				Show=(value.Length>0);
				m_Text.text = value;
			}
		}

		public void SetValue(string value)
		{
			m_Text.text = value;
		}
	}
}

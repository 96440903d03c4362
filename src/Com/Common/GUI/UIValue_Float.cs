/*
 * Keeps a float together with its text; the Value setter also shows the element, while SetValue
 * leaves visibility unchanged.
 */
using System;
using UnityEngine;

namespace Com.Common.GUI
{
	[Serializable]
	public class UIValue_Float : UIValue_Text
	{
		[SerializeField, HideInInspector] protected float m_Value;

		public float Value
		{
			get => m_Value;
			set
			{
				Text = value.ToString();
				m_Value = value;
			}
		}

		public void SetValue(float value)
		{
			m_Value = value;
			SetValue(value.ToString());
		}
	}

}

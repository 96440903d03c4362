/*
 * Image slot whose sprite can be assigned but not read back.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace Com.Common.GUI
{
	[Serializable]
	public class UIValue_Image : UIValue
	{
		[SerializeField] Image m_Image;

		public Sprite Sprite { set => m_Image.sprite = value; }
	}
}

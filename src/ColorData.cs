/*
 * Serializable entry pairing a name and texture with a dark gray default color and a white font
 * color.
 */
using UnityEngine;
using System.Resources;

[System.Serializable]
public class ColorData
{
    public string m_name;
    public Texture2D m_tex;
    public Color m_color = new Color32(56, 56, 56, 255);
    public Color m_colorFont = Color.white;
}

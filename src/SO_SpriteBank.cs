/*
 * Asset holding an ordered list of sprites, created from the Tool/SpriteBank menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpriteBank", menuName = "Tool/SpriteBank", order = 1)]
public class SO_SpriteBank : ScriptableObject
{
    [SerializeField]
    public List<Sprite> sprites;
}

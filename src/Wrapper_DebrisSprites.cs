using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The debris sprites for one room width.
/// </summary>
[System.Serializable]
public class Wrapper_DebrisSprites
{
    public List<Sprite> debris = new List<Sprite>();
}

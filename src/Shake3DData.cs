/*
 * Separate asset type for 3D shakes that adds nothing to the inherited intensity and duration.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Shake3DData", menuName = "Effect/Shake/Shake 3D Data", order = 1)]
public class Shake3DData : ShakeData
{
}

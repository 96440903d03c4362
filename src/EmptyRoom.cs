/*
 * Declares a Room subtype with no members of its own; Room_Poles looks for it by type.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyRoom : Room
{
}

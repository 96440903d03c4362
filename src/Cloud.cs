/*
 * A drifting object that adds nothing to LinearObject.
 */
using UnityEngine;

public class Cloud : LinearObject
{

}

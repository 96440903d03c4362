/*
 * Snaps this object to the target's position plus a fixed offset each frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Follow : MonoBehaviour
{
	public Transform target;
	public Vector3 offset;
	
	/// <summary>
	/// LateUpdate runs after every Update, so the target has already moved this frame when its
	/// position is copied.
	/// </summary>
	void LateUpdate()
	{
		if(target)
		{
			transform.position = target.position + offset;
		}
	}
}

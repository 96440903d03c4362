/*
 * Scrolls a SpriteCycle on the same object by a fraction of the target's movement, making a
 * parallax layer. x drives the cycle's wrapping position, and y moves this object directly.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour
{
	public Transform target;
	public Vector2 factor;
	SpriteCycle spriteCicle;
	
	void Awake ()
	{
		spriteCicle = GetComponent<SpriteCycle>();
	}
	
	void Start ()
	{
		// Falls back to the main camera only when no target was set in the inspector.
		if(!target && Camera.main)
		{
			target = Camera.main.transform;
		}
	}
	
	void Update ()
	{
		if(target && spriteCicle)
		{
			// With factor.x 0.5 and the target at x 10, the strip scrolls by 5, so the layer seems
			// to move at half the target's speed.
			spriteCicle.position = target.position.x * factor.x;
			Vector3 pos = transform.localPosition;
			// Only local y is replaced, leaving x and z where they were set.
			pos.y = target.position.y * factor.y;
			transform.localPosition = pos;
		}
	}
}

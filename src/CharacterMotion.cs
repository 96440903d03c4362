/*
 * Turns the character to face the direction of horizontal input and feeds the input's magnitude to
 * the Animator, which must sit on the same object because Start fetches it with GetComponent.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour
{
	Animator animator;
	
	void Start()
	{
		animator = GetComponent<Animator>();
	}
	
	void Update()
	{
		float dir = Input.GetAxis("Horizontal");
		
		Vector3 euler = transform.localEulerAngles;
		
			 // Zero input matches neither branch, so the character keeps its last facing when the
			 // stick or keys are released.
			 if (dir < 0) euler.y = 180;
		else if (dir > 0) euler.y = 0;
		
		transform.localRotation = Quaternion.Euler(euler);
		
		// The absolute value keeps "Forward" in 0..1 whichever way the character faces.
		animator.SetFloat("Forward", Mathf.Abs(dir));
	}
}

/*
 * Lays a row of sprites end to end and scrolls them as one endless strip, wrapping each sprite
 * from one end to the other when the position changes. Setting the position re-runs the whole
 * layout, and Awake and OnValidate reset it to 0 so inspector edits are applied at once.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour
{
	public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();
	
	[Range(0, 1)]
	public float offset;
	
	float mPosition;
	float totalWidth = 1;
	
	public float position
	{
		get { return mPosition; }
		set
		{
			float scaleX = transform.localScale.x;
			mPosition = value;
			
			if(scaleX > 0)
			{
				// Dividing by a positive local x scale turns the incoming distance into this
				// object's local units; a zero or negative scale leaves it unchanged.
				mPosition /= scaleX;
			}
			
			Vector3 localPosition = Vector3.zero;
			
			totalWidth = 0;
			
			// Sprites are placed from 0 in list order, skipping null entries and empty sprites,
			// and their widths are summed into totalWidth.
			for(int i = 0; i < spriteRenderers.Count; ++i)
			{
				SpriteRenderer sr = spriteRenderers[i];
				
				if(sr && sr.sprite)
				{
					sr.transform.localPosition = localPosition;
					localPosition.x += sr.sprite.bounds.size.x;
					totalWidth += sr.sprite.bounds.size.x;
				}
			}
			
			// C# float % keeps the sign of mPosition, so the shift lies strictly between
			// -totalWidth and totalWidth.
			float modulo = (mPosition % totalWidth);
			
			for(int i = 0; i < spriteRenderers.Count; ++i)
			{
				SpriteRenderer sr = spriteRenderers[i];
				
				if(sr && sr.sprite)
				{
					Vector3 pos = sr.transform.localPosition + Vector3.right * modulo;
					
					// Three sprites 2 wide give totalWidth 6; at position -3 the shift is -3,
					// putting them at -3, -1 and 1, and the first is wholly left of 0 so it wraps
					// to 3.
					if(pos.x <= (-sr.sprite.bounds.size.x))
					{
						pos.x += totalWidth;
					}
					else if (pos.x > totalWidth)
					{
						pos.x -= totalWidth;
					}
					
					// Slides the whole strip left by a fraction of its width, 0 to 1 as the Range
					// attribute sets.
					pos.x -= offset * totalWidth;
					
					sr.transform.localPosition = pos;
				}
			}
		}
	}

	void Awake ()
	{
		position = 0;
	}
	
	void OnValidate ()
	{
		position = 0;
	}
}

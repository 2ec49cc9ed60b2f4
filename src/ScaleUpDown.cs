/*
 * Pulses a sprite's scale between MinValue and MaxValue at Speed units per second, writing to the
 * tk2dSprite's scale when one is present and to the transform otherwise; only the x value is
 * tested against the bounds.
 */
using UnityEngine;


public class ScaleUpDown : MonoBehaviour
{
	int UpDown;

	public tk2dSprite sprite;

	public Vector3 Scale;


	public float MinValue = 0.9f, MaxValue = 1;

	public bool Active = true;
	public bool PadraoMin;


	public float Speed = 1f;


	void Awake() {
		sprite = gameObject.GetComponent<tk2dSprite> ();
		if (sprite != null) {
			Scale = sprite.scale;	
		} else {
			Scale = transform.localScale;
		}


	}


	void Update ()
	{
		// When inactive, each frame restarts from MinValue or MaxValue (by PadraoMin) before the
		// usual step, so the scale stays within one step of it.
		if(!Active) {
			if(PadraoMin) {
				Scale = new Vector3 (MinValue, MinValue, MinValue);
			}
			else {
				Scale = new Vector3 (MaxValue, MaxValue, MaxValue);
			}
		}
		// UpDown starts at 0, so the pulse grows first; with the defaults one sweep from 0.9 to 1
		// takes 0.1 s.
		if (UpDown == 0) {
			Scale = new Vector3(Scale.x + (Time.deltaTime * Speed),Scale.y + (Time.deltaTime * Speed),Scale.z + (Time.deltaTime * Speed));
			if(Scale.x > MaxValue) {
				Scale = new Vector3 (MaxValue, MaxValue, MaxValue);
				UpDown = 1;
			}
			
		}
		else {
			Scale = new Vector3(Scale.x - (Time.deltaTime * Speed),Scale.y - (Time.deltaTime * Speed),Scale.z - (Time.deltaTime * Speed));
			if(Scale.x < MinValue) {
				Scale = new Vector3 (MinValue, MinValue, MinValue);
				UpDown = 0;
			}
			
		}

		if (sprite != null) {
			sprite.scale = Scale;	
		} else {
			transform.localScale = Scale;
		}

	}
}

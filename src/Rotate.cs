using UnityEngine;

/// <summary>
/// RotateDir is in degrees per second on each axis, scaled by frame time.
/// </summary>
public class Rotate : MonoBehaviour
{
	public Vector3 RotateDir;
	// The angles are kept here, as the engine gives them back normalized and that stalls a turn
	// about x.
	Vector3 Angles;
	
	void Start ()
	{
				Angles = gameObject.transform.eulerAngles;
	}
	
	void Update ()
	{
				Angles += RotateDir * Time.deltaTime;
				gameObject.transform.eulerAngles = Angles;
	}
}

using UnityEngine;

/// <summary>
/// RotateDir is in degrees per second on each axis, scaled by frame time.
/// </summary>
public class Rotate : MonoBehaviour
{
	public Vector3 RotateDir;
	
	void Start ()
	{
	}
	
	void Update ()
	{
				gameObject.transform.eulerAngles = new Vector3 (gameObject.transform.eulerAngles.x + RotateDir.x * Time.deltaTime, 
				                        gameObject.transform.eulerAngles.y + RotateDir.y * Time.deltaTime, 
				                        gameObject.transform.eulerAngles.z + RotateDir.z * Time.deltaTime);
	}
}

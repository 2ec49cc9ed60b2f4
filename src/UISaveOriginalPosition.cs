/*
 * Records the world position in Awake so that BackToOriginalPosition can later put the object back
 * there.
 */
using UnityEngine;

public class UISaveOriginalPosition : MonoBehaviour
{
		public Vector3 OriginalPosition;
 
		void Awake ()
		{
				OriginalPosition = gameObject.transform.position;
		}
	
		void Update ()
		{
		}

		public void BackToOriginalPosition ()
		{
				gameObject.transform.position = OriginalPosition;
		}
}

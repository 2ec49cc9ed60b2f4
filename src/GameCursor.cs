/*
 * Moves a sprite to the mouse's world position each frame while the saved custom-cursor option is
 * on, and shows it only outside loading; touch platforms deactivate the object at start.
 */
using UnityEngine;

public class GameCursor : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (Application.platform == RuntimePlatform.Android ||
		    Application.platform == RuntimePlatform.BB10Player ||
		    Application.platform == RuntimePlatform.IPhonePlayer)
		{
			gameObject.SetActive(false);			
		}
		renderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (Main.main.SaveData.CustomCursor)
		{
			if (Camera.main)
			{
				transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}
		}	
		if (Loading.instance)
		{
			// Visibility is only updated once a Loading instance exists, so the renderer stays
			// hidden from Start until then.
			renderer.enabled = Main.main.SaveData.CustomCursor && !Loading.instance.LoadingNow;
		}
	}
}

/*
 * A click on this object plays a click sound and asks Loading to load LevelToLoad with
 * LoadingStyle.
 */
using UnityEngine;

public class LoadLevelIfClicked : MonoBehaviour
{
		public string LevelToLoad;
		public LoadingStyle LoadingStyle;
	
		void Start ()
		{
		}
	
		void Update ()
		{
		}
	
		void OnMouseUpAsButton ()
		{
				SoundManager.PlaySFX (SoundManager.Load ("sfx-click"));
				Loading.instance.LoadLevel (LevelToLoad, LoadingStyle);
		}
}

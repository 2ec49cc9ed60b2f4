/*
 * Shows up to three splash images read from streaming assets, then lets the preloaded loading
 * scene activate. Start begins loading that scene with activation held back and starts three
 * loader coroutines. Update advances to the next splash every 4 s once Black's sprite is fully
 * clear; it fades to black and swaps the image in the fade's callback. A splash whose sprite
 * failed to load ends the sequence, and a key press shortens the current wait.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class splash : MonoBehaviour
{
		public SpriteFadeInOut Black;
		/// <summary>
		/// Load of the loading scene, held back until GoToMenu allows activation.
		/// </summary>
		AsyncOperation async;
		/// <summary>
		/// Seconds since the current splash appeared. It is reset on each advance.
		/// </summary>
		float Delay;
		/// <summary>
		/// Set once the final fade starts, so the fade to the menu fires only once.
		/// </summary>
		bool Completed;
		public Sprite Splash1;
		public Sprite Splash2;
		public Sprite Splash3;
		string Splash1File;
		string Splash2File;
		string Splash3File;
		public SpriteRenderer SplashSprites;
		public GameObject MainPrefab;
		/// <summary>
		/// The splash on screen, counted from 1. It is raised before the next splash is chosen.
		/// </summary>
		public int SplashNow = 1;
	
		void Start ()
		{
				Black.gameObject.SetActive (true);
				Black.FadeOut ();
				async = Application.LoadLevelAsync ("loading");
				async.allowSceneActivation = false;
				Splash1File = Path.Combine (Application.streamingAssetsPath, "splash1.jpg");
				Splash2File = Path.Combine (Application.streamingAssetsPath, "splash2.jpg");
				Splash3File = Path.Combine (Application.streamingAssetsPath, "splash3.jpg");
				StartCoroutine ("LoadSplash1");
				StartCoroutine ("LoadSplash2");
				StartCoroutine ("LoadSplash3");
		}


		/// <summary>
		/// When the streaming assets path is a URL, the image is fetched with WWW and waited on.
		/// Otherwise the file bytes are decoded with LoadImage into a 2x2 texture, which resizes to
		/// fit. A missing image leaves the sprite as set in the inspector.
		/// </summary>
		IEnumerator LoadSplash1 ()
		{
				if (Splash2File.Contains ("://")) {
						var www = new WWW (Splash1File);
						yield return www;
						if (www.texture) {
								Splash1 = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
						}
				} else {
						Texture2D tex = new Texture2D (2, 2);
						if (File.Exists (Splash1File)) {
								tex.LoadImage (File.ReadAllBytes (Splash1File));
								Splash1 = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
						}
				}
				// Only the first loader puts its image on screen; Update shows the other two
				// later.
				SplashSprites.sprite = Splash1;
		}

		IEnumerator LoadSplash2 ()
		{
				if (Splash2File.Contains ("://")) {
						var www = new WWW (Splash2File);
						yield return www;
						if (www.texture) {
								Splash2 = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
						}
				} else {
						Texture2D tex = new Texture2D (2, 2);
						if (File.Exists (Splash2File)) {
								tex.LoadImage (File.ReadAllBytes (Splash2File));
								Splash2 = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
						}
				}
		}

		IEnumerator LoadSplash3 ()
		{
				if (Splash2File.Contains ("://")) {
						var www = new WWW (Splash3File);
						yield return www;
						if (www.texture) {
								Splash3 = Sprite.Create (www.texture, new Rect (0, 0, www.texture.width, www.texture.height), new Vector2 (0.5f, 0.5f));
						}
				} else {
						Texture2D tex = new Texture2D (2, 2);
						if (File.Exists (Splash3File)) {
								tex.LoadImage (File.ReadAllBytes (Splash3File));
								Splash3 = Sprite.Create (tex, new Rect (0, 0, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
						}
				}
		}
	
		void Update ()
		{
				Delay += Time.deltaTime;
				// Advancing waits both for 4 s and for Black's alpha to reach 0, so a fade still
				// running holds the current splash.
				if (Delay > 4 && !Completed) {
						if (Black._sprite.color.a == 0) {
								Delay = 0;
								SplashNow += 1;
								// If Splash2 is missing, SplashNow becomes 2 and control falls to
								// the else branch. The sequence then ends without showing splash
								// 3, even if splash 3 loaded.
								if (SplashNow == 2 && Splash2) {
										Black.FadeIn (ShowSplash2);
								} else if (SplashNow == 3 && Splash3) {
										Black.FadeIn (ShowSplash3);
								} else {
										Completed = true;
										Black.FadeIn (GoToMenu);
								}
						}
				}
				// A key pressed more than 1 s into a clear splash sets Delay to 4. The next frame
				// adds deltaTime, passes 4 and advances.
				if (Input.anyKeyDown) {
						if (Black._sprite.color.a == 0 && Delay > 1) {
								Delay = 4;
						}
				}
		}

		/// <summary>
		/// Runs as the callback of a fade to black, so the image is swapped while the screen is
		/// covered and then revealed.
		/// </summary>
		void ShowSplash3 ()
		{
				SplashSprites.sprite = Splash3;
				Black.FadeOut ();
		}

		void ShowSplash2 ()
		{
				SplashSprites.sprite = Splash2;
				Black.FadeOut ();
		}

		/// <summary>
		/// Lets the scene held since Start finish activating.
		/// </summary>
		public void GoToMenu ()
		{
				async.allowSceneActivation = true;
		}

		void StartGame ()
		{
				Loading.LevelToLoad = "loading";
		}
	
}

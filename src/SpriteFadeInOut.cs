/*
 * Fades a tk2dSprite's alpha in or out over FadeTime, with status 0 for idle, 1 for fading in and
 * 2 for fading out. While a fade runs, each frame renews Main.main's blocked-UI tick; the end of a
 * fade sets BlockedUITickCount to 0 and calls the stored one-shot callback. Enabled instances sit
 * in a static list so FadeOutAll can reach every one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PathologicalGames;


	public class SpriteFadeInOut : MonoBehaviour
	{
    public tk2dSprite _sprite;
		float FadeTickCount = 0f;

		int status = 0;

    public static List<SpriteFadeInOut> SpriteListFadeInOut = new List<SpriteFadeInOut> ();

		public float FadeTime = 1f;

        System.Action OnFadeIn;

        System.Action OnFadeOut;
       

		void Awake() {
            _sprite = gameObject.GetComponent<tk2dSprite>();
			
            // Starts fully transparent, so the sprite stays invisible until FadeIn.
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0);
		}

		// Use this for initialization
		void Start () {
		}

		void OnEnable() {
			SpriteListFadeInOut.Add (this);
		}

		void OnDisable() {
			SpriteListFadeInOut.Remove (this);
		}

		// Update is called once per frame
		void Update () {
			
			if (status != 0) {

			    if (Main.main) {
			        Main.main.SetBlockedUITickCount(1f);
			    }
			    
                FadeTickCount += Time.deltaTime;
				// Clamping keeps the Lerp factor at most 1; with FadeTime 1, alpha is 0.25 at 0.25
				// s into a fade in and 0.75 into a fade out.
				if (FadeTickCount > FadeTime) {
					FadeTickCount = FadeTime;
				}
				// Fading in
				if(status == 1) {
                    _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, Mathf.Lerp(0f, 1f, (FadeTickCount / FadeTime)));
					if(FadeTickCount >= FadeTime) {
						status = 0;

					    if (Main.main) {
					        Main.main.BlockedUITickCount = 0;
					    }
					    

                        if (OnFadeIn != null)
                        {
                                        OnFadeIn();    
                            // Cleared after the call so the callback runs only once.
                            OnFadeIn = null;
                        }
					}
				}
				// Fading out
				if(status == 2) {
                    _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, Mathf.Lerp(1f, 0f, (FadeTickCount / FadeTime)));
					if(FadeTickCount >= FadeTime) {

					    if (Main.main) {
					        Main.main.BlockedUITickCount = 0;
					    }
					    
                        status = 0;

                        if (OnFadeOut != null)
                        {
                            OnFadeOut();

                            OnFadeOut = null;
                        }
						// Runs after the callback, and OnDisable then takes the sprite off the
						// static list.
						gameObject.SetActive(false);

					}

				}

			}
			
		}

		public void FadeIn() {
            _sprite = gameObject.GetComponent<tk2dSprite>();
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 0);
			FadeTickCount = 0f;
			status = 1;
			gameObject.SetActive(true);
		}

		public void FadeOut() {
            
            gameObject.SetActive(true);
            _sprite.color = new Color(_sprite.color.r, _sprite.color.g, _sprite.color.b, 1);
            FadeTickCount = 0f;
			status = 2;
		}


		public static void FadeOutAll() {

			// FadeOut only sets state, and removal from the list happens later in Update, so the
			// list is not changed while this loop runs.
			foreach(SpriteFadeInOut spr in SpriteListFadeInOut) {
				spr.FadeOut ();
			}

		}

        public void FadeIn(System.Action exitNow)
        {
            OnFadeIn = exitNow;
            FadeIn();
        }

        public void FadeOut(System.Action exitNow)
        {
            OnFadeOut = exitNow;
            FadeOut();
        }
}

/*
 * A click on this object, while UI input is enabled, closes Dialog, plays a click sound and fades
 * sprites out.
 */
using UnityEngine;

public class CloseDialogIfClicked : MonoBehaviour
{
		public GameObject Dialog;
	
		void Start ()
		{
		}
	
		void Update ()
		{
		}

		void OnMouseUpAsButton ()
		{
				if (tk2dUIManager.Instance.InputEnabled) {
						Utils.CloseDialog (Dialog);
						SoundManager.PlaySFX (SoundManager.Load ("sfx-click"));
						SpriteFadeInOut.FadeOutAll ();
				}
		}
}

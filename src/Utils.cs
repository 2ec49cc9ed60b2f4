/*
 * Keeps a stack of modal dialogs and adds two small math helpers. ShowDialog adds a dialog to
 * ModalDialogs and starts a coroutine on Main.main. That coroutine hides every listed dialog,
 * slides the new one up from 1000 units below and fades its Black child in. CloseDialog removes
 * the dialog, slides it back down and reshows whichever dialog is now on top. ModalDialogs is the
 * shared state: its last entry is the dialog on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
		/// <summary>
		/// The last entry is the dialog on top. Entries may become destroyed objects, which the
		/// show and close paths check for.
		/// </summary>
		public static List<GameObject> ModalDialogs = new List<GameObject>();

		/// <summary>
		/// Delay is the wait in seconds before the dialog appears. The added UISaveOriginalPosition
		/// records the dialog's resting place before any slide moves it.
		/// </summary>
		public static void ShowDialog (GameObject dialog, float Delay = 0)
		{
				Main.main.SetBlockedUITickCount (1);
				if (dialog.GetComponent<UISaveOriginalPosition> () == null) {
						dialog.AddComponent<UISaveOriginalPosition> ();
				}
				// The coroutine runs at once up to its first wait, so the dialog is listed below
				// before the hiding loop runs. That loop deactivates the dialog too, and the
				// dialog is turned back on right after.
				Main.main.StartCoroutine (ShowDialogWithBlack (dialog, Delay));
				if (Delay > 0) {
						Main.main.SetBlockedUITickCount (Delay);
				}
				// Contains stops a dialog shown twice from being listed twice, so a single close
				// removes it fully.
				if (!ModalDialogs.Contains (dialog)) {
						ModalDialogs.Add (dialog);
				}
		}

		public static void CloseDialog (GameObject dialog, float Delay = 0)
		{
				Main.main.StartCoroutine (CloseDialogWithBlack (dialog, Main.main));
		}

		/// <summary>
		/// True only when no modal dialog is listed and no level load is running.
		/// </summary>
		public static bool CanShowDialog ()
		{
				return ModalDialogs.Count == 0 && !Loading.instance.LoadingNow;
		}

		static IEnumerator ShowDialogWithBlack (GameObject dialog, float Delay = 0)
		{
				yield return new WaitForSeconds (Delay);

				// Every listed dialog is hidden, with its Black overlay renderer off, so only the
				// one being shown is visible.
				foreach (GameObject tempDialog in ModalDialogs) {
						if (tempDialog != null) {
								Transform _blackObject = tempDialog.transform.Find ("Black");
								if (_blackObject) {
										_blackObject.gameObject.renderer.enabled = false;
								}
								tempDialog.SetActive (false);
						}
				}
				dialog.SetActive (true);
				UISaveOriginalPosition originalPosition = dialog.GetComponent<UISaveOriginalPosition> ();
				if (originalPosition != null) {
						originalPosition.BackToOriginalPosition ();
				}
				// For an unrotated dialog at y = 200, this moves it to y = -800. The tween below
				// returns it to y = 200 over 0.5 s, because its target is read after the shift and
				// then raised by 1000.
				dialog.transform.Translate (0, -1000, 0);
				SoundManager.PlaySFX (SoundManager.Load ("sfx-frame-show"));
				LeanTween.move (dialog, new Vector3 (dialog.transform.position.x, dialog.transform.position.y + 1000, dialog.transform.position.z), 0.5f).setEase (LeanTweenType.easeInOutSine);
				FadeInBlack (dialog);
		}

		/// <summary>
		/// Makes the dialog's Black child visible at alpha 0, then tweens its tk2dSprite alpha to
		/// 0.7 over 0.5 s, starting after a 0.5 s delay as the slide-in ends. Without a Black child
		/// nothing happens.
		/// </summary>
		public static void FadeInBlack (GameObject dialog)
		{
				Transform _blackObject = dialog.transform.Find ("Black");
				tk2dSprite black = null;
				if (_blackObject) {
						black = _blackObject.GetComponent<tk2dSprite> ();
						_blackObject.gameObject.renderer.enabled = true;
						black.color = new Color (black.color.r, black.color.g, black.color.b, 0);
				}
				if (black) {
						LeanTween.alpha (dialog, 0.7f, 0.5f).setSprite (black).setDelay (0.5f);
				}
		}

		/// <summary>
		/// Removes the dialog from the stack at once, so the dialog under it can reappear 0.3 s
		/// later while this one slides 1000 units down over 0.5 s. Passing false for OpenDownDialog
		/// leaves the dialog below hidden.
		/// </summary>
		static IEnumerator CloseDialogWithBlack (GameObject dialog, MonoBehaviour sender, bool OpenDownDialog = true)
		{
				Main.main.SetBlockedUITickCount (1f);
				ModalDialogs.Remove (dialog);
				if (ModalDialogs.Count > 0 && OpenDownDialog) {
						if (ModalDialogs [ModalDialogs.Count - 1] != null) {
								sender.StartCoroutine (ShowDialogWithBlack (ModalDialogs [ModalDialogs.Count - 1], 0.3f));
						} else {
								// A destroyed top entry is dropped, and the entry under it is shown.
								ModalDialogs.RemoveAt (ModalDialogs.Count - 1);
								if (ModalDialogs.Count > 0 && ModalDialogs [ModalDialogs.Count - 1] != null)
										sender.StartCoroutine (ShowDialogWithBlack (ModalDialogs [ModalDialogs.Count - 1], 0.3f));
						}
				}
				Transform blackObject = dialog.transform.Find ("Black");
				if (blackObject != null) {
						blackObject.gameObject.renderer.enabled = false;
				}
				LeanTween.move (dialog, new Vector3 (dialog.transform.position.x, dialog.transform.position.y - 1000, dialog.transform.position.z), 0.5f).setEase (LeanTweenType.easeInExpo);
				SoundManager.PlaySFX (SoundManager.Load ("sfx-frame-show"));
				// Deactivating waits for the 0.5 s slide-out to finish, unless the dialog was shown
				// again meanwhile.
				yield return new WaitForSeconds (0.5f);
				if (!ModalDialogs.Contains (dialog))
						dialog.SetActive (false);
		}

		/// <summary>
		/// Bounces aValue between aMin and aMax. With aMin 1 and aMax 3, aValue 3 gives
		/// Mathf.PingPong(3, 2) = 1, so the result is 2.
		/// </summary>
		public static float PingPong (float aValue, float aMin, float aMax)
		{
				return Mathf.PingPong (aValue, aMax - aMin) + aMin;
		}

		/// <summary>
		/// Returns a copy of the vector moved by whole-number offsets. The Vector3 passed in is a
		/// value type and stays unchanged.
		/// </summary>
		public static Vector3 Translate (this Vector3 _position, int _x, int _y, int _z)
		{
				return new Vector3 (_position.x + _x, _position.y + _y, _position.z + _z);
		}
}

/*
 * Extends LeanTween descriptors so that a tween drives a 2D Toolkit sprite or text mesh, or a
 * TextMeshPro text, instead of the object LeanTween would change itself. Each overload reads the
 * component's current value as the tween's start and installs an update callback that writes each
 * tweened float into the component. It then turns the descriptor into a plain callback tween. The
 * call is chained after the tween is created, as in LeanTween.alpha(...).setSprite(black), and any
 * action type an overload does not handle throws.
 */
using UnityEngine;

public static class LeanTweenExtension
{
		/// <summary>
		/// Only ALPHA is handled for a tk2dTextMesh. With a text alpha of 1 tweened to 0, the
		/// callback gets values falling from 1 and copies each into the color's alpha, keeping red,
		/// green and blue.
		/// </summary>
		public static LTDescr setSprite (this LTDescr ltdescr, tk2dTextMesh sprite)
		{
				if (sprite == null) {
						throw new UnityException ("LeanTween.setSprite(): no sprite provided");
				}
				switch (ltdescr.type) {
				case TweenAction.ALPHA:
						ltdescr.setFrom (new Vector3 (sprite.color.a, 0, 0));
						ltdescr.setOnUpdate ((float alpha, object tk2dspr) => {
								Color c = ((tk2dTextMesh)tk2dspr).color;
								c.a = alpha;
								((tk2dTextMesh)tk2dspr).color = c;
						}, sprite);
					
						break;
			
				default:
						throw new UnityException ("LeanTween.setSprite(): action not yet supported " + ltdescr.type);
				}
				// Switching the type to CALLBACK stops LeanTween from applying its own alpha or
				// scale change, so the value reaches the component only through the callback set
				// above.
				ltdescr.onUpdateFloat = null;
				ltdescr.type = TweenAction.CALLBACK;
				return ltdescr;
		}

		/// <summary>
		/// Works like the tk2dTextMesh overload, but for a TextMeshPro color.
		/// </summary>
		public static LTDescr setSprite (this LTDescr ltdescr, TMPro.TextMeshPro sprite)
		{
				if (sprite == null) {
						throw new UnityException ("LeanTween.setSprite(): no sprite provided");
				}
				switch (ltdescr.type) {
				case TweenAction.ALPHA:
						ltdescr.setFrom (new Vector3 (sprite.color.a, 0, 0));
						ltdescr.setOnUpdate ((float alpha, object tk2dspr) => {
								Color c = ((TMPro.TextMeshPro)tk2dspr).color;
								c.a = alpha;
								((TMPro.TextMeshPro)tk2dspr).color = c;
						}, sprite);
					
						break;
			
				default:
						throw new UnityException ("LeanTween.setSprite(): action not yet supported " + ltdescr.type);
				}
				ltdescr.onUpdateFloat = null;
				ltdescr.type = TweenAction.CALLBACK;
				return ltdescr;
		}

		/// <summary>
		/// Handles ALPHA and the four scale actions for a tk2dSprite.
		/// </summary>
		public static LTDescr setSprite (this LTDescr ltdescr, tk2dSprite sprite)
		{
				if (sprite == null) {
						throw new UnityException ("LeanTween.setSprite(): no sprite provided");
				}
				switch (ltdescr.type) {
				case TweenAction.ALPHA:
						ltdescr.setFrom (new Vector3 (sprite.color.a, 0, 0));
						ltdescr.setOnUpdate ((float alpha, object tk2dspr) => {
								Color c = ((tk2dSprite)tk2dspr).color;
								c.a = alpha;
								((tk2dSprite)tk2dspr).color = c;
						}, sprite);
					
						break;

				case TweenAction.SCALE:
						// The start value, held in x, is the scale of the axis the case tweens,
						// and each axis case writes only its own axis, keeping the other two from
						// the live sprite.
						ltdescr.setFrom (sprite.scale);
						// Both x and y take the tweened value. For a sprite at scale (2, 2, 1)
						// tweened to 3, halfway writes (2.5, 2.5, 1).
						ltdescr.setOnUpdate ((float scale, object tk2dspr) => {
								((tk2dSprite)tk2dspr).scale = new Vector3 (scale, scale, sprite.scale.z);
						}, sprite);
						break;

				case TweenAction.SCALE_X:
						ltdescr.setFrom (sprite.scale);
						ltdescr.setOnUpdate ((float scale, object tk2dspr) => {
								((tk2dSprite)tk2dspr).scale = new Vector3 (scale, sprite.scale.y, sprite.scale.z);
						}, sprite);
						break;

				case TweenAction.SCALE_Y:
						ltdescr.setFrom (new Vector3 (sprite.scale.y, 0, 0));
						ltdescr.setOnUpdate ((float scale, object tk2dspr) => {
								((tk2dSprite)tk2dspr).scale = new Vector3 (sprite.scale.x, scale, sprite.scale.z);
						}, sprite);
						break;

				case TweenAction.SCALE_Z:
						ltdescr.setFrom (new Vector3 (sprite.scale.z, 0, 0));
						ltdescr.setOnUpdate ((float scale, object tk2dspr) => {
								((tk2dSprite)tk2dspr).scale = new Vector3 (sprite.scale.x, sprite.scale.y, scale);
						}, sprite);
						break;
			
				default:
						throw new UnityException ("LeanTween.setSprite(): action not yet supported " + ltdescr.type);
				}
				ltdescr.onUpdateFloat = null;
				ltdescr.type = TweenAction.CALLBACK;
				return ltdescr;
		}
	
		/// <summary>
		/// Looks up the tk2dSprite on the tween's own transform and delegates to the overload
		/// above. It throws when the descriptor has no transform or that object has no tk2dSprite.
		/// </summary>
		public static LTDescr setSprite (this LTDescr ltdescr)
		{
				if (ltdescr.trans == null) {
						throw new UnityException ("LeanTween.setSprite(): no gameobject set");
				}
				tk2dSprite sprite = ltdescr.trans.GetComponent<tk2dSprite>();
				if (sprite == null) {
						throw new UnityException ("LeanTween.setSprite(): no sprite component found");
				}
				return setSprite (ltdescr, sprite);
		}
}

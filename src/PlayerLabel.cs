/*
 * Rewrites a TextMeshPro label every frame with one field of the current player, chosen by Info;
 * the formatted level variant uses the localized "level" term as the format string with the level
 * number.
 */
using System;
using UnityEngine;

public class PlayerLabel : MonoBehaviour
{
	public PlayerLabelInfo Info;
	private TMPro.TextMeshPro label;
	public string LevelText;
	// Use this for initialization
	void Start ()
	{
		label = gameObject.GetComponent<TMPro.TextMeshPro> ();
		LevelText = I2.Loc.LocalizationManager.GetTermTranslation ("level");
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (Info)
		{
			case PlayerLabelInfo.Level:
				label.text = Main.main.player.Level.ToString();
				break;
			
			case PlayerLabelInfo.LevelFormatted:
				label.SetText(LevelText,Main.main.player.Level);
				break;
				
			case PlayerLabelInfo.ExtraMoves:
				label.text = Main.main.player.ExtraMoves.ToString();
				break;
				
			case PlayerLabelInfo.Score:
				label.text = Main.main.player.Score.ToString();
				break;
			case PlayerLabelInfo.Gold:
				
				label.text = Main.main.player.GoldText ();
				break;
			default:
				// An Info value without a case throws here on every frame.
				throw new ArgumentOutOfRangeException ();
		}
	}
}

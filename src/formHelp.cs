/*
 * Help dialog: Show sets the text and opens it. Closing also fades out every SpriteFadeInOut, and
 * the toggle writes the player's show-help setting to save data.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class formHelp : MonoBehaviour {
	public TMPro.TextMeshPro labelHelp;

	public SpriteFadeInOut ArrowTaskBar;
	public SpriteFadeInOut ArrowShuffle;
	public SpriteFadeInOut ArrowRotate;
	public SpriteFadeInOut ArrowTimer;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Show(string _text)
	{
		labelHelp.text = _text;
		Utils.ShowDialog(gameObject,0.0f);
	}

	public void CloseHelpVideo()
	{
		Utils.CloseDialog(gameObject,0);
		SpriteFadeInOut.FadeOutAll();
	}

	public void HelpToggle(tk2dUIToggleButton button)
	{
		Main.main.SaveData.player.ShowHelp = button.IsOn;
	}
}

/*
 * New-player dialog. The name field is stripped to letters and digits as it changes, and Ok or
 * Return validates it. A blank or existing name shows a localized error through the main menu's
 * error form. Otherwise the player is appended, made active and saved, and the game-mode dialog
 * opens with CreatingPlayer set so it can't be cancelled.
 */
using UnityEngine;

public class interfaceCreatePlayer : MonoBehaviour {
	public tk2dUIItem btOk;
	public tk2dUIHoverDisabledItem btCancel;
	public tk2dUITextInput edName;

	public 	void Awake()
	{
		transform.position = new Vector3(0,0,-80);
	}

	// Use this for initialization
	void Start () {
		btOk.OnReleaseUIItem += btOk_OnReleaseUIItem;
	}

	void btOk_OnReleaseUIItem(tk2dUIItem obj)
	{
		if (edName.Text == string.Empty)
		{
			MainMenu.instance.formError.Show(I2.Loc.LocalizationManager.GetTermTranslation("playernameblank"));
			return;
		}

		if (Main.main.SaveData.TemPlayer (edName.Text) == true)
		{
			MainMenu.instance.formError.Show(I2.Loc.LocalizationManager.GetTermTranslation("alreadyexists"));
		}
		else
		{
			Player Player = new Player(edName.Text);
			Main.main.SaveData.playerList.Add(Player);
			// The new player is last in the list, so its index is Count - 1.
			Main.main.SaveData.ActivePlayerIndex = Main.main.SaveData.playerList.Count-1;
			
			Utils.ModalDialogs.Remove(MainMenu.instance.formPlayers);
			Utils.CloseDialog(gameObject,0);
			Main.main.Save();

			Main.main.formGameMode.GetComponent<formGameMode>().CreatingPlayer = true;
			Utils.ShowDialog(Main.main.formGameMode,0.0f);
		}	
	}

	void OnEnable () {
		
		// Cancel is only possible when at least one player already exists.
		btCancel.Enabled = (Main.main.SaveData.playerList.Count > 0);
		edName.SetFocus();
		edName.Text = string.Empty;
	}
	
	void Update () {
		if (Input.GetKeyUp(KeyCode.Return))
		{
			btOk_OnReleaseUIItem(null);
		}
		
	}

	public void OnTextChanged()
	{
		string text = edName.Text;
		string newText = string.Empty;
		foreach (char c in text)
		{
			if (char.IsLetterOrDigit(c))
			{
				newText += c;
			}
		}

		edName.Text = newText;
	}
}

/*
 * Dialog for choosing the current player's game mode. Toggle indexes 0, 1 and 2 map to untimed,
 * timed and challenge, and a change applies immediately. Ok saves, while Cancel restores the mode
 * captured in OnEnable. Cancel is disabled while CreatingPlayer is set.
 */
using UnityEngine;

public class formGameMode : MonoBehaviour {
	public bool CreatingPlayer;

	public tk2dUIToggleButtonGroup GameModeGroup;
	public tk2dUIHoverDisabledItem btCancel;
	private GameMode oldGameMode;
	
	// Use this for initialization
	void Start () {
		
	}

	void FixedUpdate()
	{
		btCancel.Enabled = !CreatingPlayer;
	}
	
	public void OnEnable()
	{
		oldGameMode = Main.main.player.GameMode;
		GameModeGroup.SelectedIndex = (int)Main.main.player.GameMode;
	}

	public void GameModeChange()
	{
		// Changes are ignored until loading finishes and a player exists.
		if (Main.main.LoadingFinished && (Main.main.player != null))
		{
			if (GameModeGroup.SelectedIndex == 0)
			{
				Main.main.player.GameMode = GameMode.gmUntimed;
			}
			
			if (GameModeGroup.SelectedIndex == 1)
			{
				Main.main.player.GameMode = GameMode.gmTimed;
			}
			
			if (GameModeGroup.SelectedIndex == 2)
			{
				Main.main.player.GameMode = GameMode.gmChallenge;
			}
		}
	}
	
	public void Ok()
	{
		CreatingPlayer = false;
		Main.main.Save();
		Utils.CloseDialog(gameObject,0.0f);
	}

	public void Cancel()
	{
		Main.main.player.GameMode = oldGameMode;
		Utils.CloseDialog(gameObject,0.0f);
	}
}

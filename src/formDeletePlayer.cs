using UnityEngine;

public class formDeletePlayer : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void DeletePlayerOk(tk2dUIItem clickedUIItem)
	{
		Main.main.SaveData.playerList.RemoveAt(MainMenu_Players.instance.listPlayers.SelectedIndex);
		// No player stays active, since removal shifts the indices of later entries.
		Main.main.SaveData.ActivePlayerIndex = -1;
		MainMenu_Players.instance.UpdatePlayerList();
		Utils.CloseDialog(gameObject, 0.0f);
	}
}

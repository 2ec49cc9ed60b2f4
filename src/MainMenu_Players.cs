/*
 * Manages a player-select dialog with four slot children named Player1 to Player4. OnEnable fills
 * the slots from SaveData.playerList, highlights the current player and hides unused slots. Start
 * wires the OK, New and Delete buttons to their handlers. FixedUpdate enables New only below four
 * players and Delete only above one. OK stores the selected slot index as the active player.
 */
using UnityEngine;
using System;

public class MainMenu_Players : MonoBehaviour
{

    public tk2dUIHoverDisabledItem btDelete;
    public tk2dUIHoverDisabledItem btNew;
    public tk2dUIHoverDisabledItem btOk;

    public TMPro.TextMeshPro deleteplayertext;
    public tk2dUIToggleButtonGroup listPlayers;

    public GameObject dialogDeletePlayer;

    public static MainMenu_Players instance;

    // Use this for initialization
    void Start ()
    {        
        instance = this;
        btOk.uiItem.OnClickUIItem += Ok;
        btNew.uiItem.OnClickUIItem += New;
        btDelete.uiItem.OnClickUIItem += Delete;
    }

    private void Delete(tk2dUIItem obj)
    {
        // The localized confirmation term is a format string that receives the selected slot's
        // text.
        deleteplayertext.text = string.Format( I2.Loc.LocalizationManager.GetTermTranslation("areyousuredeleteplayer"),listPlayers.SelectedToggleButton.GetComponent<TMPro.TextMeshPro>().text );
        Utils.ShowDialog(dialogDeletePlayer);
    }

    void OnEnable()
    {
        UpdatePlayerList();
    }

    public void UpdatePlayerList()
    {
        // i is the 1-based slot number in the child names, while sel is the 0-based index the
        // toggle group expects.
        int i = 1;
        int sel = 0;
        foreach (Player p in Main.main.SaveData.playerList)
        {
            // If a PlayerN child is missing, i does not advance, so later players look up that
            // same missing slot.
            Transform btPlayer = this.gameObject.transform.FindChild("Player" + i);
            if (btPlayer)
            {
                btPlayer.GetComponent<TMPro.TextMeshPro>().text = p.Name;
                // The player whose name matches the current player becomes the selection. If none
                // matches, the first slot is selected.
                if ( p != null && Main.main.player != null && p.Name == Main.main.player.Name)
                {
                    sel = i-1;
                }

                btPlayer.gameObject.renderer.enabled = true;
                btPlayer.gameObject.collider.enabled = true;
                i++;                
            }
        }
        // Hides the leftover slots; with 2 players, Player3 and Player4 lose their renderer and
        // collider.
        for (; i <= 4; i++ )
        {
            this.gameObject.transform.FindChild("Player" + i).transform.gameObject.renderer.enabled = false;
            this.gameObject.transform.FindChild("Player" + i).transform.gameObject.collider.enabled = false;
        }
        listPlayers.SelectedIndex = sel;
    }

    private void New(tk2dUIItem obj)
    {
        Utils.ShowDialog(MainMenu.instance.formCreatePlayer);
    }

    private void Ok(tk2dUIItem obj)
    {
        // The selected slot index is used directly as the playerList index, which depends on slots
        // being filled in list order.
        Main.main.SaveData.ActivePlayerIndex = listPlayers.SelectedIndex;
        Utils.CloseDialog(this.gameObject);
    }

    private void FixedUpdate()
    {
        // Enable disable
        btNew.Enabled = Main.main.SaveData.playerList.Count < 4;
        btDelete.Enabled = Main.main.SaveData.playerList.Count > 1;
    }
}

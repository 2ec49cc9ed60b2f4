/*
 * Drives the main menu. On start it hooks up the change-player button, forces player creation when
 * none exist or selects the first saved player, and fades in from black. Play saves and fades to
 * black, then loads the intro the first time for a player and the garden after that. The other
 * handlers open dialogs, quit, open the purchase screen or a link.
 */
using UnityEngine;
using efc;
using I2.Loc;

public class MainMenu : MonoBehaviour
{
    public static MainMenu instance;

    public SpriteFadeInOut Black;

    public tk2dUIItem btChangePlayer;
    public tk2dUIItem btOptions;
    public tk2dUIItem btPlay;
    public tk2dUIItem btQuit;

    public TMPro.TextMeshPro edWelcome;
    public GameObject formCreatePlayer;
    public formError formError;
    public GameObject formPlayers;
    public GameObject formQuitGame;

    public GameObject btUnlock,
                      btMoreGames,
                      btCancelCreatePlayer;

    private void Start()
    {
        btUnlock.gameObject.SetActive( false );
        btQuit.gameObject.SetActive( true );

        btChangePlayer.OnClickUIItem += ChangePlayer;
        instance = this;
        // With no active player and an empty list, the create-player dialog is shown with cancel
        // disabled, as there is no player to fall back to. Otherwise index 0 becomes active.
        if(Main.main.player == null || Main.main.player.Name == string.Empty)
        {
            if ( Main.main.SaveData.playerList.Count == 0 )
            {
                btCancelCreatePlayer.GetComponent<tk2dUIHoverDisabledItem>().Enabled = false;
                Utils.ShowDialog( formCreatePlayer );
            }
            else
            {
                Main.main.SaveData.ActivePlayerIndex = 0;
            }
        }

        Black.gameObject.SetActive( true );
        Black.FadeOut();
    }

    public void QuitOk()
    {
        Application.Quit();
    }

    private void ChangePlayer( tk2dUIItem obj )
    {
        Utils.ShowDialog( formPlayers );
    }

    private void Quit( tk2dUIItem obj )
    {
        Utils.ShowDialog( formQuitGame );
    }

    private void Options( tk2dUIItem obj )
    {
        Utils.ShowDialog( Main.main.formOptions );
    }

    public void Play( tk2dUIItem obj )
    {
        Main.main.Save();

        Black.FadeIn( AfterFadeToBlack );
    }

    public void AfterFadeToBlack()
    {
        // IntroGame is set after Play's Save has run, so it reaches the file only on a later Save.
        if(!Main.main.player.Messages.IntroGame)
        {
            Main.main.player.Messages.IntroGame = true;
            Loading.instance.LoadLevel("intro", LoadingStyle.ScreenLoading);
        }
        else
            Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
    }

    private void FixedUpdate()
    {
        // The greeting is rebuilt each physics step, so it follows player and language changes.
        // The translated term is a format string that takes the name as its first argument.
        if(Main.main.player != null)
            edWelcome.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("welcome") , Main.main.player.Name );
    }

    public void Unlock()
    {
        // Main turns tk2d UI input off until this time counts down, and it never shortens a longer
        // block already running.
        Main.main.SetBlockedUITickCount(0.5f);
        Purchase.ShowPurchase();
    }
    public void VisitUs()
    {
        Application.OpenURL( "http://www.studio.example" );
    }
}

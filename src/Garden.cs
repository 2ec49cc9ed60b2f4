/*
 * Runs the garden hub scene. Start reloads the stored garden entries and may unlock the first buy
 * button. Each FixedUpdate, while no modal dialog is open, walks a chain of one-shot tutorial,
 * purchase-reminder and ending dialogs, each gated by a flag in Main.main.player.Messages.
 * Whenever a dialog fires, its flag is set first, then Save copies the buy-button states into the
 * player's garden list and Main.main.Save runs, so the dialog does not repeat. The button
 * callbacks send Play to the purchase prompt, the free-play dialog, the next pending minigame or
 * the regular level, saving before any scene load.
 */
using System;
using UnityEngine;
using I2.Loc;

public class Garden : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can reach this Garden from their own Start onward.
    /// </summary>
    public static Garden instance;

    public TutoritalItem ArrowItem1;
    public TutoritalItem ArrowPlay;
    public BuyItemButton BuyItem1;
    public BuyItemButton BuyItem2;
    public BuyItemButton BuyItem3;
    public BuyItemButton BuyItem4;
    public BuyItemButton BuyItem5;
    public BuyItemButton BuyItem6;

    public GameObject btPlay;

    public GameObject formJack;
    public SpeakDialog formJackLabel;

    public GameObject formKing;
    public SpeakDialog formKingLabel;

    public GameObject formMenu;

    public GameObject formQuuen;
    public GameObject formFreePlay;
    public SpeakDialog formQuuenLabel;
    public TMPro.TextMeshPro FreePlayLevel;

    /// <summary>
    /// The random reminder near the end of FixedUpdate fires only while this equals 1. Each
    /// purchase nudge sets it to 0, and so does the reminder after it fires.
    /// </summary>
    public int TemCoisaPraComprar = -1;

    public void Awake()
    {
        instance = this;
    }

    public void OnEnable()
    {
        // The second argument is true here, for the bird ambience that plays while the garden is
        // active. OnDisable stops it.
        SoundManager.PlaySFX("gardenbirds", true);
    }

    public void OnDisable()
    {
        SoundManager.StopSFX();
    }

    // Use this for initialization
    void Start()
    {
        // Calls Loaded on every stored garden entry before the BuyItem1 state is checked below.
        foreach (GardenSave GS in Main.main.player.GardenSaveList)
            GS.Loaded();

        // From level 2 on, while nothing has been bought on BuyItem1 (index -1), Play is moved
        // down 100 units and the first buy button is unlocked. For example, level 3 with index -1
        // unlocks it, while level 1 leaves it locked.
        if (Main.main.player.Level >= 2 && (BuyItem1.BoughtItemIndex == -1))
        {
            btPlay.transform.Translate(0, -100, 0);
            BuyItem1.Locked = false;
        }
    }

    /// <summary>
    /// Stores the current gardenstate in the playersettings
    /// </summary>
    public void Save()
    {
        // Clear current saved list
        Main.main.player.GardenSaveList.Clear();

        // Store all the BuyItemButton states
        foreach (BuyItemButton btn in BuyItemButtons.instance.Buttons)
        {
            // The list is cleared above, and then each button's index and lock flag go into the
            // entry that VillageSave returns for the button's name.
            GardenSave villageSave = Main.main.SaveData.VillageSave(btn.name);
            villageSave.BoughtItemIndex = btn.BoughtItemIndex;
            villageSave.Locked = btn.Locked;
        }
    }


    /// <summary>
    /// Checks and performs updates on this scene.
    /// </summary>
    void FixedUpdate()
    {
        // Refreshed on every tick, so LevelNext and LevelPrior changes appear on the free-play
        // label at once.
        FreePlayLevel.text = Main.main.player.Level.ToString();

        // Nothing below runs while a modal dialog is open. Some blocks repeat this count check and
        // others depend only on it, so more than one dialog call can happen in a single tick.
        if (Utils.ModalDialogs.Count == 0)
        {
            // First visit: Jack greets the player and the arrow points at Play. Setting the flag
            // before saving means this block never fires again.
            if (!Main.main.player.Messages.garden1 && (Utils.ModalDialogs.Count == 0))
            {
                Main.main.player.Messages.garden1 = true;
                formJackLabel.SetText(LocalizationManager.GetTermTranslation("garden1"), 0.6f);
                Utils.ShowDialog(formJack, 0f);
                ArrowPlay.Show();
                Save();
                Main.main.Save();
            }

            // Needs level 2 or higher, and points the arrow at the first buy item.
            if (!Main.main.player.Messages.garden2 && (Utils.ModalDialogs.Count == 0) && Main.main.player.Level > 1)
            {
                Main.main.player.Messages.garden2 = true;
                formJackLabel.SetText(LocalizationManager.GetTermTranslation("garden2"), 0.6f);
                Utils.ShowDialog(formJack, 0f);
                ArrowItem1.Show();
                Save();
                Main.main.Save();
            }

            // Fires once the first item has been bought (index 0 or higher). The King's line has
            // the player's name inserted through string.Format.
            if (!Main.main.player.Messages.garden3 && (BuyItem1.BoughtItemIndex >= 0) && Main.main.player.Level > 1)
            {
                Main.main.player.Messages.garden3 = true;
                formKingLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("garden3"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formKing, 3f);
                Save();
                Main.main.Save();
            }

            //JACK avisa para comprar qualquer coisa
            if (!Main.main.player.Messages.garden10 && BuyItem2.BoughtItemIndex <= 0 && BuyItem2.TotalButtonsCanBuy > 0)
            {
                Main.main.player.Messages.garden10 = true;
                formJackLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("garden10"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formJack, 3f);
                Save();
                Main.main.Save();
                TemCoisaPraComprar = 0;
            }


            //JACK avisa cachorros para comprar
            if (!Main.main.player.Messages.garden9 && BuyItem3.BoughtItemIndex <= 0 && BuyItem3.TotalButtonsCanBuy > 0)
            {
                Main.main.player.Messages.garden9 = true;
                formJackLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("garden9"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formJack, 3f);
                Save();
                Main.main.Save();
                TemCoisaPraComprar = 0;
            }

            //QUEEN avisa arvores para comprar
            if (!Main.main.player.Messages.garden11 && BuyItem4.BoughtItemIndex <= 0 && BuyItem4.TotalButtonsCanBuy > 0)
            {
                Main.main.player.Messages.garden11 = true;
                formQuuenLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("garden11"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formQuuen, 3f);
                Save();
                Main.main.Save();
                TemCoisaPraComprar = 0;
            }

            //KING avisa material para caminho para comprar
            if (!Main.main.player.Messages.garden12 && BuyItem5.BoughtItemIndex <= 0 && BuyItem5.TotalButtonsCanBuy > 0)
            {
                Main.main.player.Messages.garden12 = true;
                formKingLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("garden12"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formKing, 3f);
                Save();
                Main.main.Save();
                TemCoisaPraComprar = 0;
            }

            //JACK avisa fonte para comprar
            if (!Main.main.player.Messages.garden13 && BuyItem6.BoughtItemIndex <= 0 && BuyItem6.TotalButtonsCanBuy > 0)
            {
                Main.main.player.Messages.garden13 = true;
                formJackLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("garden13"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formJack, 3f);
                Save();
                Main.main.Save();
                TemCoisaPraComprar = 0;
            }


            // Avisa random do que falta para comprar
            if (TemCoisaPraComprar == 1 && (Utils.ModalDialogs.Count == 0) && Main.main.player.Level > 3)
            {
                TemCoisaPraComprar = 0;
                formKingLabel.SetText(string.Format(LocalizationManager.GetTermTranslation(UnityEngine.Random.Range(0, 50) < 25 ? "gardennow" : "garden14"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formKing, 1f);
                Save();
                Main.main.Save();
            }

            //KING avisa que comprou todas as opcoes
            if (!Main.main.player.Messages.BoughtEverything && BuyItemButtons.instance.QtdeFaltaComprar() == 0 && (Utils.ModalDialogs.Count == 0))
            {
                Main.main.player.Messages.BoughtEverything = true;
                formKingLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("gardencompleted"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formKing, 3f);
                Save();
                Main.main.Save();
            }

            // At level 101 or above the first ending plays and Level is reset to 1. Because of the
            // else-if chain, at most one ending dialog fires per tick, and endings 2 and 3 follow
            // on later ticks in that order.
            if ((Main.main.player.Level >= 101) && !Main.main.player.Messages.Ending1 && (Utils.ModalDialogs.Count == 0))
            {
                Main.main.player.Messages.Ending1 = true;
                Main.main.player.Level = 1;
                formJackLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("ending1"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formJack, 1f);
                Save();
                Main.main.Save();
            }
            else
                if ((Main.main.player.Messages.Ending1) && !Main.main.player.Messages.Ending2 && (Utils.ModalDialogs.Count == 0))
            {
                Main.main.player.Messages.Ending2 = true;
                formKingLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("ending2"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formKing, 1f);
                Save();
                Main.main.Save();
            }
            else
                if ((Main.main.player.Messages.Ending1) && !Main.main.player.Messages.Ending3)
            {
                Main.main.player.Messages.Ending3 = true;
                formQuuenLabel.SetText(string.Format(LocalizationManager.GetTermTranslation("ending3"), Main.main.player.Name), 0.6f);
                Utils.ShowDialog(formQuuen, 1f);
                Save();
                Main.main.Save();
            }
        }
    }

    #region Buttons Callback

    /// <summary>
    /// Button callback. It runs the purchase prompt, the free-play dialog or a scene load,
    /// depending on unlock status, ending state and level.
    /// </summary>
    public void Play()
    {
        // A game that is not unlocked stops at level 11. For example, level 11 without
        // UnlockedGame opens the purchase prompt, while level 10 still plays.
        if (!Main.main.SaveData.UnlockedGame && Main.main.player.Level > 10)
        {
            Purchase.ShowPurchase();
        }
        else
        {

            //Se ja terminou o jogo, comeca um novo
            if (Main.main.player.Messages.Ending1)
            {
                // After the ending Play opens free play; a level above 100 goes to 1 here, and
                // LevelNext/LevelPrior then keep it within 1..100.
                if (Main.main.player.Level > 100)
                {
                    Main.main.player.Level = 1;
                }
                Utils.ShowDialog(formFreePlay, 0);
            }
            else
            {

                // Save current game state before play ...
                Save();
                // Saves before the scene change, so the garden state and the message flags are
                // stored.
                Main.main.Save();


                // Picks the first minigame in this order whose level threshold is passed and that
                // is not Completed. For example, at level 30 with ho1 and memory1 completed, 22 <
                // 30 and ho2 is pending, so ho2 loads. If no such minigame exists, the regular
                // level loads.
                if (Main.main.player.Level > 5 && !Main.main.player.Minigame("ho1").Completed)
                    Loading.instance.LoadLevel("ho1", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 12 && !Main.main.player.Minigame("memory1").Completed)
                    Loading.instance.LoadLevel("memory1", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 22 && !Main.main.player.Minigame("ho2").Completed)
                    Loading.instance.LoadLevel("ho2", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 28 && !Main.main.player.Minigame("memory2").Completed)
                    Loading.instance.LoadLevel("memory2", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 37 && !Main.main.player.Minigame("ho3").Completed)
                    Loading.instance.LoadLevel("ho3", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 42 && !Main.main.player.Minigame("memory3").Completed)
                    Loading.instance.LoadLevel("memory3", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 51 && !Main.main.player.Minigame("ho4").Completed)
                    Loading.instance.LoadLevel("ho4", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 56 && !Main.main.player.Minigame("memory4").Completed)
                    Loading.instance.LoadLevel("memory4", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 66 && !Main.main.player.Minigame("ho5").Completed)
                    Loading.instance.LoadLevel("ho5", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 72 && !Main.main.player.Minigame("memory5").Completed)
                    Loading.instance.LoadLevel("memory5", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 81 && !Main.main.player.Minigame("ho6").Completed)
                    Loading.instance.LoadLevel("ho6", LoadingStyle.ScreenLoading);
                else
                if (Main.main.player.Level > 87 && !Main.main.player.Minigame("memory6").Completed)
                    Loading.instance.LoadLevel("memory6", LoadingStyle.ScreenLoading);
                else
                    Loading.instance.LoadLevel("level", LoadingStyle.ScreenLoading);
            }
        }
    }

    /// <summary>
    /// Saves the garden and the player before going back to the main menu.
    /// </summary>
    public void BackMainMenu()
    {
        Save();
        Main.main.Save();
        Loading.instance.LoadLevel("mainmenu", LoadingStyle.ScreenLoading);
    }


    public void Menu()
    {
        // Opens the in-garden menu form, which Back closes again.
        Utils.ShowDialog(formMenu, 0f);
    }

    public void Back()
    {
        Utils.CloseDialog(formMenu);
    }

    public void ShowOptions()
    {
        Utils.ShowDialog(Main.main.formOptions, 0);
    }

    /// <summary>
    /// Closes the most recently opened modal dialog. It needs at least one open, because an empty
    /// list makes the index -1 and List indexing throws.
    /// </summary>
    public void CloseDialog()
    {
        Utils.CloseDialog(Utils.ModalDialogs[Utils.ModalDialogs.Count - 1]);
    }

    public void ShowButtonPlay()
    {
        // Tweens Play to local y -344 over 0.5 seconds with a bouncing ease.
        LeanTween.moveLocalY(btPlay, -344, 0.5f).setEase(LeanTweenType.easeInOutBounce);
    }

    /// <summary>
    /// Steps the free-play level up, capped at 100. For example, 100 becomes 101 and is clamped
    /// back to 100.
    /// </summary>
    public void LevelNext()
    {
        Main.main.player.Level += 1;
        if (Main.main.player.Level > 100)
        {
            Main.main.player.Level = 100;
        }
    }

    /// <summary>
    /// Steps the free-play level down, with 1 as the lowest value.
    /// </summary>
    public void LevelPrior()
    {
        Main.main.player.Level -= 1;
        if (Main.main.player.Level < 1)
        {
            Main.main.player.Level = 1;
        }
    }

    /// <summary>
    /// Saves and then loads the regular level at whatever level the free-play dialog left selected.
    /// </summary>
    public void FreePlayStart()
    {
        // Save current game state before play ...
        Save();
        Main.main.Save();
        Loading.instance.LoadLevel("level", LoadingStyle.ScreenLoading);
    }

    #endregion
}

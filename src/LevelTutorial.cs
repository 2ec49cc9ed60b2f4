/*
 * Shows one-time tutorial popups during play. Each physics step, a timer runs while the board is
 * playing, help is on and no modal dialog is listed. Once the timer passes 2 seconds, the first
 * unseen message whose condition holds is shown and its seen-flag on the player's Messages is set.
 * Conditions are a player level, a flag such as BombSpawned, or a shuffle being ready. Showing or
 * closing a dialog resets the timer, so at most one message appears per 2-second count.
 * CloseTutorial closes the top modal dialog and saves.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class LevelTutorial : MonoBehaviour
{
    public static LevelTutorial instance;
    /// <summary>
    /// Static, so the list is shared by every instance; CloseTutorial calls Some on each entry.
    /// </summary>
    public static List<TutoritalItem> Items = new List<TutoritalItem>();
    public TutoritalItem ArrowTutorial;
    /// <summary>
    /// These spawn flags are read only while their message is unseen, and each is cleared once its
    /// message is shown.
    /// </summary>
    public bool BombSpawned;
    public bool SuperBombSpawned;
    public bool JokerSpawned;
    public bool FezMatchPickAxe;
    /// <summary>
    /// Seconds counted while a message may be shown; reset to zero whenever a dialog opens or
    /// closes.
    /// </summary>
    public float TickCount;
    public tk2dSprite TutorialSprite;

    //=========================================
    public GameObject formTutorial;
    public SpeakDialog labelTutorial;
    public tk2dUIToggleButton cbShowHelp;

    public GameObject formTutorialImage;
    public SpeakDialog labelTutorialImage;
    public tk2dUIToggleButton cbShowHelpImage;
    //=========================================

    void Awake()
    {
        instance = this;

        // precisa ativar/desativar o formulário para  inicializar as referências da classe! ! ! !
        formTutorial.gameObject.SetActive(true);
        formTutorialImage.gameObject.SetActive(true);

        formTutorial.gameObject.SetActive(false);
        formTutorialImage.gameObject.SetActive(false);


    }

    void Start()
    {

    }

    void FixedUpdate()
    {

        // With help turned off, nothing counts and no message ever appears.
        if (Board.board.isPlaying() && Main.main.SaveData.player.ShowHelp)
        {
            // Waiting for an empty modal list keeps tutorials from opening over other dialogs.
            if (Utils.ModalDialogs.Count == 0)
            {
                TickCount += Time.fixedDeltaTime;
                if (TickCount > 2)
                {
                    // The else-if order sets priority. For example, at level 4 the vines message
                    // wins over the carrot message, so carrot appears only on a later 2-second
                    // check, after vines has been flagged.
                    if (!Main.main.player.Messages.tutorial_1)
                    {
                        // The seen-flag is set before the dialog opens, so the message is never
                        // repeated, even if the player leaves before closing it.
                        Main.main.player.Messages.tutorial_1 = true;
                        // Only this message formats the player's name into its translated text.
                        labelTutorial.text = string.Format(LocalizationManager.GetTermTranslation("tutorial_1"), Main.main.player.Name);
                        ShowDialog(formTutorial.gameObject);
                        ArrowTutorial.Show();
                    }

                    else if (!Main.main.player.Messages.tutorial_objective1 && Main.main.player.Level >= 2)
                    {
                        // Both objective messages use "level 2 or higher", so a player past level
                        // 2 who never saw them still gets them. The level-specific messages below
                        // need the exact level.
                        Main.main.player.Messages.tutorial_objective1 = true;
                        labelTutorial.text = LocalizationManager.GetTermTranslation("tutorial_objective1");
                        ShowDialog(formTutorial.gameObject);
                        ArrowTutorial.Show();
                    }

                    else if (!Main.main.player.Messages.tutorial_objective2 && Main.main.player.Level >= 2)
                    {
                        Main.main.player.Messages.tutorial_objective2 = true;
                        labelTutorial.text = LocalizationManager.GetTermTranslation("tutorial_objective2");
                        ShowDialog(formTutorial.gameObject);
                        ArrowTutorial.Show();
                    }


                    else if (!Main.main.player.Messages.tutorial_vines && Main.main.player.Level == 4)
                    {
                        // Messages shown on the image form also set TutorialSprite to the sprite
                        // they describe; the text-only form gets no sprite.
                        Main.main.player.Messages.tutorial_vines = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_vine");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("vines");
                    }


                    else if (!Main.main.player.Messages.tutorial_wood && Main.main.player.Level == 5)
                    {
                        Main.main.player.Messages.tutorial_wood = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_wood");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("box1");
                    }

                    else if (!Main.main.player.Messages.tutorial_stone && Main.main.player.Level == 6)
                    {
                        Main.main.player.Messages.tutorial_stone = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_stone");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("rock1a");
                    }


                    else if (!Main.main.player.Messages.tutorial_ice && Main.main.player.Level == 7)
                    {
                        Main.main.player.Messages.tutorial_ice = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_ice");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("ice1");
                    }

                    else if (!Main.main.player.Messages.tutorial_seedearth && Main.main.player.Level == 8)
                    {
                        Main.main.player.Messages.tutorial_seedearth = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_seedearth");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("seed_token");
                    }

                    else if (!Main.main.player.Messages.tutorial_butterfly && Main.main.player.Level == 9)
                    {
                        Main.main.player.Messages.tutorial_butterfly = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_butterfly");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("butterfly1");
                    }

                    else if (!Main.main.player.Messages.tutorial_shuffle && LevelInterface.instance.ShuffleReady())
                    {
                        // Triggered by the shuffle being ready rather than by level, so it can
                        // appear on any level.
                        Main.main.player.Messages.tutorial_shuffle = true;
                        labelTutorial.text = LocalizationManager.GetTermTranslation("tutorial_shuffle");
                        ShowDialog(formTutorial.gameObject);
                    }         
                    else if (!Main.main.player.Messages.tutorial_joker && JokerSpawned)
                    {
                        // Shown with a 0.5 s delay, like the bomb and superbomb messages.
                        JokerSpawned = false;
                        Main.main.player.Messages.tutorial_joker = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_joker");
                        ShowDialog(formTutorialImage.gameObject, 0.5f);
                        TutorialSprite.SetSprite("special_joker");
                    }
                    else if (!Main.main.player.Messages.tutorial_bomb && BombSpawned)
                    {
                        // The flag is cleared even though the seen-flag already blocks a repeat,
                        // so a later spawn cannot leave it set.
                        BombSpawned = false;
                        Main.main.player.Messages.tutorial_bomb = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_bomb");
                        ShowDialog(formTutorialImage.gameObject, 0.5f);
                        TutorialSprite.SetSprite("special_bomb");
                        TickCount = 0;
                    }
                    else if (!Main.main.player.Messages.tutorial_superbomb && SuperBombSpawned)
                    {
                        SuperBombSpawned = false;
                        Main.main.player.Messages.tutorial_superbomb = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_superbomb");
                        ShowDialog(formTutorialImage.gameObject, 0.5f);
                        TutorialSprite.SetSprite("superbomb");
                        TickCount = 0;
                    }

                    else if (!Main.main.player.Messages.tutorial_carrot && Main.main.player.Level == 4)
                    {
                        Main.main.player.Messages.tutorial_carrot = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_carrot");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("token15");
                    }

                    else if (!Main.main.player.Messages.tutorial_lightning && Main.main.player.Level == 8)
                    {
                        Main.main.player.Messages.tutorial_lightning = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_lightning");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("token16");
                    }

                    else if (!Main.main.player.Messages.tutorial_hummingbird && Main.main.player.Level == 10)
                    {
                        Main.main.player.Messages.tutorial_hummingbird = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_hummingbird");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("token18");
                    }

                    else if (!Main.main.player.Messages.tutorial_pickaxe && Main.main.player.Level == 5 && FezMatchPickAxe)
                    {
                        // The pickaxe message needs level 5 and FezMatchPickAxe both set.
                        Main.main.player.Messages.tutorial_pickaxe = true;
                        labelTutorialImage.text = LocalizationManager.GetTermTranslation("tutorial_pickaxe");
                        ShowDialog(formTutorialImage.gameObject);
                        TutorialSprite.SetSprite("token17");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the dialog through Utils, then syncs that form's help checkbox with the saved ShowHelp
    /// setting. Resetting TickCount restarts the 2-second wait.
    /// </summary>
    private void ShowDialog(GameObject _dialog, float _delay = 0)
    {
        Utils.ShowDialog(_dialog,_delay);
        if (_dialog == formTutorial)
        {
            cbShowHelp.IsOn = Main.main.SaveData.player.ShowHelp;
        }

        if (_dialog == formTutorialImage)
        {
            cbShowHelpImage.IsOn = Main.main.SaveData.player.ShowHelp;
        }
        TickCount = 0;
    }


    /// <summary>
    /// Closes the last entry of Utils.ModalDialogs, so at least one modal dialog must be listed;
    /// with an empty list the index is -1 and the lookup fails.
    /// </summary>
    public void CloseTutorial()
    {
        foreach (TutoritalItem item in Items)
        {
            item.Some();
        }

        TickCount = 0;
        GameObject go = Utils.ModalDialogs[Utils.ModalDialogs.Count - 1];

        if (go.transform.FindChild("Dialog"))
        {
            // The Dialog child shrinks over 0.3 s, the same time passed to CloseDialog, so the
            // shrink can finish before the dialog closes.
            LeanTween.scale(go.transform.FindChild("Dialog").gameObject, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
        }
        Utils.CloseDialog(go, 0.3f);
        // Saving here persists the seen-flags set when the message opened.
        Main.main.Save();
    }
}

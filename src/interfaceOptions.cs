/*
 * Runs the options dialog. Start connects UI events to handlers that apply each change at once
 * through Main (volumes, fullscreen, custom cursor) or write it into SaveData (help, language).
 * OnEnable fills the controls from saved settings, shows the current game mode name, selects the
 * language button and takes a SaveData backup. OK closes the dialog and saves;
 * btCancel_OnReleaseUIItem restores the backup and closes.
 */
using UnityEngine;
using MediaKit;

public class interfaceOptions : MonoBehaviour
{
    public tk2dUIScrollbar MusicVolume;
    public tk2dUIScrollbar SFXVolume;
    public tk2dUIItem SfxSliderButton;
    public tk2dUIItem btOk;
    public tk2dUIItem btOptions;
    public tk2dUIItem btCredits;
    public tk2dUIToggleControl cbCustomCursor;
    public tk2dUIToggleControl cbFullScreen;
    public tk2dUIToggleControl cbShowHelp;
    public TMPro.TextMeshPro labelGameMode;
    public TMPro.TextMeshPro GameResolution;

    public tk2dUIToggleButtonGroup GroupLanguage;

    void Start()
    {
        SFXVolume.OnScroll += SFXVolume_OnScroll;
        MusicVolume.OnScroll += MusicVolume_OnScroll;
        SfxSliderButton.OnReleaseUIItem += interfaceOptions_OnReleaseUIItem;

        // The fullscreen and cursor toggles are wired only when assigned, while every other
        // control here must be set.
        if (cbFullScreen)
            cbFullScreen.OnToggle += cbFullScreen_OnToggle;

        if (cbCustomCursor)
            cbCustomCursor.OnToggle += cbCustomCursor_OnToggle;

        cbShowHelp.OnToggle += cbShowHelp_OnToggle;

        btOk.OnReleaseUIItem += btOk_OnReleaseUIItem;
        btCredits.OnReleaseUIItem += btCredits_OnReleaseUIItem;
    }

    /// <summary>
    /// The dialog closes before the credits load starts, and nothing is saved.
    /// </summary>
    void btCredits_OnReleaseUIItem(tk2dUIItem obj)
    {
        Utils.CloseDialog(this.gameObject);
        Loading.instance.LoadLevel("credits", LoadingStyle.ScreenLoading);
    }

    /// <summary>
    /// Restore reverts SaveData to the copy taken by Backup in OnEnable.
    /// </summary>
    void btCancel_OnReleaseUIItem(tk2dUIItem obj)
    {
        Main.main.SaveData.Restore();
        Utils.CloseDialog(this.gameObject);
    }

    void OnEnable()
    {
        if (cbCustomCursor)
            cbCustomCursor.IsOn = Main.main.SaveData.CustomCursor;

        if (cbFullScreen)
            cbFullScreen.IsOn = Main.main.SaveData.FullScreen;

        cbShowHelp.IsOn = Main.main.SaveData.player.ShowHelp;

        SFXVolume.Value = Main.main.SaveData.SfxVolume;
        MusicVolume.Value = Main.main.SaveData.MusicVolume;

        // Any game mode other than these three leaves the label text unchanged.
        switch (Main.main.player.GameMode)
        {
            case GameMode.gmTimed: labelGameMode.text = I2.Loc.LocalizationManager.GetTermTranslation("timed"); break;
            case GameMode.gmUntimed: labelGameMode.text = I2.Loc.LocalizationManager.GetTermTranslation("untimed"); break;
            case GameMode.gmChallenge: labelGameMode.text = I2.Loc.LocalizationManager.GetTermTranslation("challenge"); break;
        }

       
        // These names must match the strings set by English, French, German and Portuguese below;
        // an unknown name leaves the group selection as it was.
        if (Main.main.SaveData.GameLanguage == "English (United States)")
        {
            GroupLanguage.SelectedIndex = 0;
        }
        if (Main.main.SaveData.GameLanguage ==  "French (Standard)")
        {
            GroupLanguage.SelectedIndex = 1;
        }
        if (Main.main.SaveData.GameLanguage == "German (Standard)")
        {
            GroupLanguage.SelectedIndex = 2;
        }
        if (Main.main.SaveData.GameLanguage == "Portuguese (Brazil)")
        {
            GroupLanguage.SelectedIndex = 3;
        } 
        // The backup is taken after the controls are filled, so it captures the settings as they
        // were when the dialog opened.
        Main.main.SaveData.Backup();
    }

    void cbShowHelp_OnToggle(tk2dUIToggleButton obj)
    {
        // Written to SaveData only; it reaches storage when OK calls Save.
        Main.main.SaveData.player.ShowHelp = obj.IsOn;
    }

    void cbCustomCursor_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SetCustomCursor(obj.IsOn);
    }

    void btOk_OnReleaseUIItem(tk2dUIItem obj)
    {
        Utils.CloseDialog(this.gameObject);
        Main.main.Save();
    }
    

    void cbFullScreen_OnToggle(tk2dUIToggleButton obj)
    {
        Main.main.SetFullScreen(obj.IsOn);
    }

    void interfaceOptions_OnReleaseUIItem(tk2dUIItem obj)
    {
        SoundManager.PlaySFX(SoundManager.Load("sfx-click"));
    }

    void SFXVolume_OnScroll(tk2dUIScrollbar obj)
    {
        Main.main.SetSFXVolume(obj.Value);
    }

    void MusicVolume_OnScroll(tk2dUIScrollbar obj)
    {
        Main.main.SetMusicVolume(obj.Value);
    }

    void Update()
    {
        // Works whenever this dialog is enabled, since Update runs only then.
        if (Input.GetKeyUp("d"))
        {
            GameResolution.gameObject.SetActive(true);
            GameResolution.transform.localScale = Vector3.zero;
            // Shows the running resolution next to 80% of it; for example, 1920x1080 becomes
            // "1920x1080 - 1536x864".
            GameResolution.text = Main.main.RunningResolution.x + "x" + Main.main.RunningResolution.y + " - " + (Main.main.RunningResolution.x * 0.8f) + "x" + (Main.main.RunningResolution.y * 0.8f);

            GameResolution.gameObject.SetActive(true);
            LeanTween.scale(GameResolution.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBack);
            // The second tween is delayed 5 s, so the label shrinks away after being visible for
            // about 4.5 s.
            LeanTween.scale(GameResolution.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBack).setDelay(5f);
            Main.main.NeedChangeResolution = true;

        }
    }
    /// <summary>
    /// Opens Main's game mode form as a separate dialog; the label here is refreshed only on the
    /// next OnEnable.
    /// </summary>
    public void ChangeGameMode()
    {
        Utils.ShowDialog(Main.main.formGameMode);
    }

    public void English()
    {
        // Each language method stores the name in SaveData and switches the localization only when
        // it differs from the current language. The name reaches storage only when OK calls Save.
        Main.main.SaveData.GameLanguage = "English (United States)";
        if (I2.Loc.LocalizationManager.CurrentLanguage != Main.main.SaveData.GameLanguage)
        {
            I2.Loc.LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
        }
    }

    public void French()
    {
        Main.main.SaveData.GameLanguage = "French (Standard)";
        if (I2.Loc.LocalizationManager.CurrentLanguage != Main.main.SaveData.GameLanguage)
        {
            I2.Loc.LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
        }
    }

    public void German()
    {
        Main.main.SaveData.GameLanguage = "German (Standard)";
        if (I2.Loc.LocalizationManager.CurrentLanguage != Main.main.SaveData.GameLanguage)
        {
            I2.Loc.LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
        }
    }

    public void Portuguese()
    {
        Main.main.SaveData.GameLanguage = "Portuguese (Brazil)";
        if (I2.Loc.LocalizationManager.CurrentLanguage != Main.main.SaveData.GameLanguage)
        {
            I2.Loc.LocalizationManager.CurrentLanguage = Main.main.SaveData.GameLanguage;
        }
    }

}

/*
 * Holds the settings and player list that Main stores as JSON, with the active player chosen by
 * index. Backup copies the settings and the active player's help and game-mode values into fields
 * the JSON ignores, for Restore to put back. Helpers look up players by name and find or create
 * garden save records. Global keeps two static flags.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using I2.Loc;

[System.Serializable]
public class SaveData
{
    /// <summary>
    /// These backup copies are JsonIgnore, so they never reach the save file and last only for the
    /// session.
    /// </summary>
    [JsonIgnore]
    private bool _CustomCursor;
    [JsonIgnore]
    private bool _FullScreen;
    [JsonIgnore]
    private GameMode _GameMode;
    [JsonIgnore]
    private float _MusicVolume;
    [JsonIgnore]
    private float _SfxVolume;
    [JsonIgnore]
    private bool _ShowHelp;
    [JsonIgnore]
    private string _GameLanguage;

    public List<Player> playerList;
    public bool UnlockedGame;
    public bool CustomCursor = true;
    public bool FullScreen = true;
    public float MusicVolume = 0.7f;
    public float SfxVolume = 0.7f;
    public int ActivePlayerIndex = -1;
    public string GameLanguage = string.Empty;

    public SaveData()
    {
        UnlockedGame = true;
    }

    [JsonIgnore]
    public Player player { get { return ActivePlayerIndex != -1 ? playerList[ ActivePlayerIndex ] : null; } }

    public void Backup()
    {
        _FullScreen = FullScreen;
        _MusicVolume = MusicVolume;
        _SfxVolume = SfxVolume;
        _CustomCursor = CustomCursor;
        // Both of these player reads need an active player.
        _ShowHelp = player.ShowHelp;
        _GameMode = Main.main.player.GameMode;
        _GameLanguage = GameLanguage;
    }

    /// <summary>
    /// Puts back the values from Backup and applies them again to full screen, sound, cursor and language, so
    /// Backup has to run first.
    /// </summary>
    public void Restore()
    {
        FullScreen = _FullScreen;
        MusicVolume = _MusicVolume;
        SfxVolume = _SfxVolume;
        CustomCursor = _CustomCursor;
        player.ShowHelp = _ShowHelp;
        Main.main.player.GameMode = _GameMode;
        Main.main.SetFullScreen(FullScreen);
        Main.main.SetMusicVolume(MusicVolume);
        Main.main.SetSFXVolume(SfxVolume);
        Main.main.SetCustomCursor(CustomCursor);
        GameLanguage = _GameLanguage;
        I2.Loc.LocalizationManager.CurrentLanguage = GameLanguage;
    }

    /// <summary>
    /// Uses an exact, case-sensitive name match, and returns false for an empty list.
    /// </summary>
    public bool TemPlayer( string text )
    {
        foreach ( Player p in playerList )
        {
            if ( p.Name == text )
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Searches the active player's list from Main, not this instance's. A new record starts with
    /// no bought item (-1) and Locked true, and it is added so later calls return the same object.
    /// </summary>
    public GardenSave VillageSave( string name )
    {
        // Check if already saved
        foreach ( GardenSave save in Main.main.player.GardenSaveList )
        {
            if ( save.GardenSaveName == name )
            {
                return save;
            }
        }

        // Does not exist, create it and return
        GardenSave vSave = new GardenSave();
        vSave.GardenSaveName = name;
        vSave.BoughtItemIndex = -1;
        Main.main.player.GardenSaveList.Add ( vSave );
        return vSave;
    }
}

public static class Global
{
    public static bool Started = false;
    public static bool FirstLoadingReady = false;

    public static void BeforeLoading()
    {
        // FirstLoadingReady only ever goes from false to true, so repeat calls change nothing.
        if ( !FirstLoadingReady ) {
            FirstLoadingReady = true;
        }
    }
}

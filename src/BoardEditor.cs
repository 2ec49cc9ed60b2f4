// The level editor scene's controller.
using System.IO;
using UnityEngine;

public class BoardEditor : MonoBehaviour
{
    public static BoardEditor instance;
    public static bool Running;
    // One toggle per token sprite, named after the sprite ("token1", ...).
    public tk2dUIToggleButton[] TokenToggles;
    public EditorLoadLevel formLoad;
    public EditorSaveLevel formSave;
    public GameObject formObjectives;

    public static string LevelsPath
    {
        get { return Application.persistentDataPath + "/levels/"; }
    }

    void Awake()
    {
        instance = this;
        Running = true;
    }

    /// <summary>
    /// Opens the level being edited (the player's level, also the one just played), or a new
    /// board when it was never saved.
    /// </summary>
    void Start()
    {
        foreach (tk2dUIToggleButton _toggle in TokenToggles)
            _toggle.OnToggle += TokenToggled;

        int _level = Main.main.player.Level;
        if (File.Exists(LevelsPath + _level + ".txt"))
        {
            BoardSaveLoad.Load(_level);
            Board.board.CreateBorders();
        }
        else
        {
            Board.board.Info.Level = _level;
            NewLevel();
        }
    }

    void TokenToggled(tk2dUIToggleButton _toggle)
    {
        var _tokens = Board.board.Info.AvailableTokens;
        if (_toggle.IsOn && !_tokens.Contains(_toggle.name))
            _tokens.Add(_toggle.name);
        if (!_toggle.IsOn)
            _tokens.Remove(_toggle.name);
        UpdateBoardObjectives();
    }

    public void LoadAvailableTokens()
    {
        foreach (tk2dUIToggleButton _toggle in TokenToggles)
            _toggle.IsOn = Board.board.Info.AvailableTokens.Contains(_toggle.name);
    }

    /// <summary>
    /// Token goals follow the available tokens in order; a goal with no token left loses its count.
    /// </summary>
    public void UpdateBoardObjectives()
    {
        var _tokens = Board.board.Info.AvailableTokens;
        var o = Board.board.Objectives;
        BoardObjective[] _goals = { o.Token1, o.Token2, o.Token3, o.Token4, o.Token5 };
        for (int i = 0; i < _goals.Length; i++)
        {
            _goals[i].spriteID = i < _tokens.Count ? _tokens[i] : string.Empty;
            if (_goals[i].spriteID == string.Empty)
                _goals[i].Qtde = 0;
        }
    }

    public void SaveOk()
    {
        UpdateBoardObjectives();
        Directory.CreateDirectory(LevelsPath);
        new BoardSaveLoad(Board.board).Save();
    }

    public void NewLevel()
    {
        Board.board.NewBoard();
        LoadAvailableTokens();
        UpdateBoardObjectives();
        Board.board.CreateBorders();
    }

    /// <summary>
    /// Only the levels already saved can be picked in the load dialog.
    /// </summary>
    public void ShowLoad()
    {
        Transform _buttons = formLoad.Buttons.transform;
        for (int i = 0; i < _buttons.childCount; i++)
            _buttons.GetChild(i).gameObject.SetActive(File.Exists(LevelsPath + _buttons.GetChild(i).name + ".txt"));
        Utils.ShowDialog(formLoad.gameObject, 0);
    }

    public void ShowSave()
    {
        Utils.ShowDialog(formSave.gameObject, 0);
    }

    public void ShowObjectives()
    {
        Utils.ShowDialog(formObjectives, 0);
    }

    /// <summary>
    /// Saves and plays the level; the level scene's back button returns here.
    /// </summary>
    public void Play()
    {
        SaveOk();
        Main.main.player.Level = Board.board.Info.Level;
        Application.LoadLevel("level");
    }
}

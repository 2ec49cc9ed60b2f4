/*
 * Serializes a board to JSON and rebuilds it from JSON. The constructor takes a snapshot of a live
 * Board's info, configuration, objectives and visible tabs, and Save writes that snapshot as UTF-8
 * text into the editor levels folder. The static Load reads either an editor file or a bundled
 * Resources asset and copies the three settings objects onto the shared Board.board. It then calls
 * FinishLoading, which returns the old tab grid to the BoardItems pool, spawns a new grid and
 * applies each saved tab.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using PathologicalGames;
using UnityEngine;

public class BoardSaveLoad
{
    public List<BoardTabSave> BoardTabs;
    public BoardConfiguration Configuration;
    public BoardInfo Info;
    public BoardObjectives Objetives;

    /// <summary>
    /// Parameterless constructor, which JsonConvert.DeserializeObject uses to build the object in
    /// Load.
    /// </summary>
    public BoardSaveLoad()
    {

    }

    public BoardSaveLoad(Board _board)
    {
        Info = _board.Info;
        Configuration = _board.Configuration;
        Objetives = _board.Objectives;
        BoardTabs = new List<BoardTabSave>();

        // Only visible tabs are stored, so on load any cell without a saved entry keeps whatever
        // Init gave it.
        foreach (var _tab in _board.Tabs)
        {
            if (_tab.Visible)
                BoardTabs.Add(new BoardTabSave(_tab));
        }
    }

    public void Save()
    {
        string _localPath = BoardEditor.LevelsPath;

        string _json = JsonConvert.SerializeObject(this);

        byte[] _jsonBytes = Encoding.UTF8.GetBytes(_json);
        // The file name is the level number plus .txt, so level 12 is written to LevelsPath +
        // "12.txt". Load reads this same path in editor mode.
        File.WriteAllBytes(_localPath + Info.Level + ".txt", _jsonBytes);
    }

    public static bool Load(int _level)
    {
        string _localPath = string.Empty;

        // In the editor, levels are read as loose files from disk. Otherwise a TextAsset is loaded
        // by resource name, which has no extension.
        if (Board.board.EditorMode || BoardEditor.Running)
            _localPath = BoardEditor.LevelsPath + _level + ".txt";
        else
            _localPath = "Levels/" + _level;

        // The player's level is set before the data is looked up, so it changes even when Load
        // returns false.
        Main.main.player.Level = _level;

        byte[] _jsonBytes;

        if (Board.board.EditorMode || BoardEditor.Running)
        {
            _jsonBytes = File.Exists(_localPath) ? File.ReadAllBytes(_localPath) : null;
        }
        else
        {
            var _loadLevel = Resources.Load(_localPath, typeof(TextAsset)) as TextAsset;
            _jsonBytes = _loadLevel != null ? _loadLevel.bytes : null;
        }

        if (_jsonBytes != null)
        {
            string _text = Encoding.UTF8.GetString(_jsonBytes, 0, _jsonBytes.Length);
            var _boardSaveLoad = JsonConvert.DeserializeObject<BoardSaveLoad>(_text);

            Board.board.Info = _boardSaveLoad.Info;
            Board.board.Configuration = _boardSaveLoad.Configuration;
            Board.board.Objectives = _boardSaveLoad.Objetives;

            _boardSaveLoad.FinishLoading();

            // Available tokens are reloaded only when Board.board.EditorMode is set, not when only
            // BoardEditor.Running is true.
            if (Board.board.EditorMode)
                Board.board.Editor.LoadAvailableTokens(); 

            return true;
        }

        return false;
    }

    public void FinishLoading()
    {
        if (Board.board.Tabs != null)
        {
            foreach (var _tab in Board.board.Tabs)
            {
                if (_tab.Token)
                    PoolManager.Pools["BoardItems"].Despawn(_tab.Token.transform);

                PoolManager.Pools["BoardItems"].Despawn(_tab.transform);
            }

            Board.board.Tabs = null;
        }

        // The grid is indexed [coluna, linha]; for example, 9 columns and 8 rows spawn 72 Tab
        // objects before any saved tab is applied.
        Board.board.Tabs = new BoardTab[Info.TotalColunas, Info.TotalLinhas];

        for (int _coluna = 0; _coluna <= Info.TotalColunas - 1; _coluna++)
        {
            for (int _linha = 0; _linha <= Info.TotalLinhas - 1; _linha++)
            {
                var _tab = PoolManager.Pools["BoardItems"].Spawn("Tab").GetComponent<BoardTab>();
                _tab.transform.parent = Board.board.transform;
                _tab.Init(Board.board, _coluna, _linha);
                Board.board.Tabs[_coluna, _linha] = _tab;
            }
        }

        foreach (var _tabSave in BoardTabs)
        {
            var _tab = Board.board.Tabs[_tabSave.Coluna, _tabSave.Linha];
            _tabSave.Load(_tab);
        }
        Board.board.CreateBorders();

        Board.board.LoadBackground();
    }
}

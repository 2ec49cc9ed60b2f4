/*
 * Converts a visible BoardTab to and from its saved form. The constructor copies the cell settings
 * and any piece worth keeping; Load writes them back, shows the tab and respawns the piece.
 */
using System;

/// <summary>
/// What a level file keeps of a visible tab. Plain tokens are not kept (the board fills them);
/// Objeto names the TipoToken of a placed piece.
/// </summary>
public class BoardTabSave
{
    public int Coluna;
    public int Linha;
    public bool Emptyatstart;
    public bool NoSpawn;
    public int KeyIndex;
    public int TokenSpecial;
    public int Gelo;
    public string Objeto = string.Empty;
    public string PresoPattern = string.Empty;

    public BoardTabSave()
    {
    }

    public BoardTabSave(BoardTab _tab)
    {
        Coluna = _tab.Coluna;
        Linha = _tab.Linha;
        Emptyatstart = _tab.Emptyatstart;
        NoSpawn = _tab.NoSpawn;
        KeyIndex = _tab.KeyIndex;
        TokenSpecial = _tab.TokenSpecial;
        Gelo = _tab.Gelo;

        // A plain token is kept only when vines trap it, and then Objeto is just "Token"; its
        // colour is never stored.
        if (_tab.TemAlgo() && (_tab.Token.Info.TipoToken != TipoToken.Token || _tab.Token.PresoPattern != string.Empty))
        {
            Objeto = _tab.Token.Info.TipoToken.ToString();
            PresoPattern = _tab.Token.PresoPattern;
        }
    }

    public void Load(BoardTab _tab)
    {
        _tab.Emptyatstart = Emptyatstart;
        _tab.NoSpawn = NoSpawn;
        _tab.KeyIndex = KeyIndex;
        _tab.Gelo = Gelo;
        _tab.TokenSpecial = TokenSpecial;
        _tab.Visible = true;

        if (!string.IsNullOrEmpty(Objeto) || !string.IsNullOrEmpty(PresoPattern))
        {
            Token tk = _tab.SpawnToken();
            tk.PresoPattern = PresoPattern ?? string.Empty;
            // Passing an empty sprite lets Configura pick a random available colour, so a trapped
            // token can come back in a different colour.
            tk.Configura(string.IsNullOrEmpty(Objeto) ? TipoToken.Token : (TipoToken)Enum.Parse(typeof(TipoToken), Objeto), string.Empty);
        }
    }
}

/*
 * A board cell that holds at most one Token, linked both ways through Token.AnexadoEm, and draws
 * its tile, borders, corners, special mark and ice. Property setters redraw at once, so setting
 * Visible, TokenSpecial or a border needs no separate refresh. Init resets every field so a pooled
 * tab can be reused, then places it with Posicao using the grid size in Board.board.Info. During
 * play, FixedUpdate refills a spawn tab when it empties; in editor mode a click toggles Visible.
 */
using PathologicalGames;
using UnityEngine;

public class BoardTab : MonoBehaviour
{
    public const float Tamanho = 70f;

    public Board board;
    public int Coluna;
    public int Linha;
    public Token Token;
    public bool Emptyatstart;
    public bool Spawn;
    public bool NoSpawn;
    public int KeyIndex;
    public int Gelo;
    /// <summary>
    /// Seconds during which nothing may fall into this tab or out of its token; FixedUpdate counts
    /// it down.
    /// </summary>
    public float FallBlockedTickCount;

    public tk2dSprite TabSprite;
    public tk2dSprite border1Sprite;
    public tk2dSprite border2Sprite;
    public tk2dSprite quina1Sprite;
    public tk2dSprite quina2Sprite;
    public tk2dSprite quina3Sprite;
    public tk2dSprite quina4Sprite;
    public tk2dSprite SpecialSprite;
    public tk2dSprite IceSprite;

    private bool _visible;
    private int _tokenSpecial;
    private string _border1 = string.Empty;
    private string _border2 = string.Empty;
    private bool _quina1, _quina2, _quina3, _quina4;

    public bool Visible
    {
        get { return _visible; }
        set { _visible = value; Atualiza(); }
    }

    public int TokenSpecial
    {
        get { return _tokenSpecial; }
        // This setter also redraws the ice, which has no setter of its own, so set Gelo first, as
        // BoardTabSave.Load does.
        set { _tokenSpecial = value; Atualiza(); }
    }

    public string Border1
    {
        get { return _border1; }
        set { _border1 = value; MostraSprite(border1Sprite, value); }
    }

    public string Border2
    {
        get { return _border2; }
        set { _border2 = value; MostraSprite(border2Sprite, value); }
    }

    public bool Quina1 { get { return _quina1; } set { _quina1 = value; MostraSprite(quina1Sprite, value ? "quina1" : string.Empty); } }
    public bool Quina2 { get { return _quina2; } set { _quina2 = value; MostraSprite(quina2Sprite, value ? "quina2" : string.Empty); } }
    public bool Quina3 { get { return _quina3; } set { _quina3 = value; MostraSprite(quina3Sprite, value ? "quina3" : string.Empty); } }
    public bool Quina4 { get { return _quina4; } set { _quina4 = value; MostraSprite(quina4Sprite, value ? "quina4" : string.Empty); } }

    public void Init(Board _board, int _coluna, int _linha)
    {
        board = _board;
        Coluna = _coluna;
        Linha = _linha;
        Token = null;
        Emptyatstart = false;
        Spawn = false;
        NoSpawn = false;
        KeyIndex = 0;
        Gelo = 0;
        // The backing fields are cleared without redrawing; the Visible setter below then redraws
        // once, with every value already reset.
        _tokenSpecial = 0;
        FallBlockedTickCount = 0;
        LeanTween.cancel(gameObject);
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
        Border1 = string.Empty;
        Border2 = string.Empty;
        Quina1 = Quina2 = Quina3 = Quina4 = false;
        Visible = false;
        Configure();
    }

    /// <summary>
    /// Centres the grid on the board origin, with row 0 on top. With 10 columns, column 0 sits at
    /// (0 - 4.5) * 70 = -315 and column 9 at +315.
    /// </summary>
    public static Vector3 Posicao(int _coluna, int _linha)
    {
        BoardInfo info = Board.board.Info;
        return new Vector3((_coluna - (info.TotalColunas - 1) / 2f) * Tamanho, ((info.TotalLinhas - 1) / 2f - _linha) * Tamanho, 0);
    }

    public void Configure()
    {
        transform.localPosition = Posicao(Coluna, Linha);
    }

    public void RotacionaDireita()
    {
        // Adds 270 degrees, a quarter turn clockwise: 0 becomes 270, and 270 becomes 180.
        transform.localEulerAngles = new Vector3(0, 0, (transform.localEulerAngles.z + 270f) % 360f);
    }

    void MostraSprite(tk2dSprite _sprite, string _nome)
    {
        if (_sprite == null) return;
        _sprite.gameObject.SetActive(_nome != string.Empty);
        if (_nome != string.Empty) _sprite.SetSprite(_nome);
    }

    void Atualiza()
    {
        if (TabSprite != null)
        {
            // Hidden tabs still show as grid squares in editor mode, so they can be clicked.
            TabSprite.gameObject.SetActive(_visible || (board != null && board.EditorMode));
            TabSprite.SetSprite(_visible ? "tab" : "tab_grid");
        }
        MostraSprite(SpecialSprite, _tokenSpecial > 0 ? "token_special_" + _tokenSpecial : string.Empty);
        MostraSprite(IceSprite, Gelo > 0 ? "ice" + Gelo : string.Empty);
    }

    void FixedUpdate()
    {
        if (FallBlockedTickCount > 0) FallBlockedTickCount -= Time.fixedDeltaTime;

        // Spawns only in a spawn tab, while the board is playing and neither fading nor rotating,
        // and only when this tab can take a token. The new token fills the tab, so spawning stops
        // after one.
        if (Spawn && board != null && board.SpawnActive && board.isPlaying() && board.FadingTickCount <= 0 && board.Rotating == RotatingStatus.NoRotate && PodeCairAqui())
        {
            SpawnToken(true);
        }
    }

    void OnMouseDown()
    {
        if (board != null && board.EditorMode)
        {
            Visible = !Visible;
            board.CreateBorders();
        }
    }

    public bool TemAlgo()
    {
        return Token != null;
    }

    public bool TemToken()
    {
        return Token != null && Token.EhToken();
    }

    public Token SpawnToken(bool _caindo = false)
    {
        // A pooled token comes back with an empty spriteId, so the Configura call below gives it a
        // random available colour.
        Token tk = PoolManager.Pools["BoardItems"].Spawn("Token").GetComponent<Token>();
        tk.transform.parent = board.transform;
        tk.Anexa(this);
        tk.Configura(TipoToken.Token, string.Empty);
        // A falling token starts one row higher (a smaller Linha is higher in Posicao), and
        // Token.Update slides it down. A z of -1 draws it in front of the tab.
        tk.transform.localPosition = Posicao(Coluna, _caindo ? Linha - 1 : Linha) + new Vector3(0, 0, -1);
        if (!Token.TokenList.Contains(tk)) Token.TokenList.Add(tk);
        return tk;
    }

    public void CheckCombinadosCom()
    {
        if (Token != null) Token.CheckCombinados();
    }

    public bool PodeCairAqui()
    {
        return Visible && !TemAlgo() && FallBlockedTickCount <= 0;
    }

    /// <summary>
    /// A tab takes tokens sliding in from the sides only when nothing can reach it from above.
    /// </summary>
    public bool PodeReceberEscorrendoLaterais()
    {
        return !RecebeDeCima();
    }

    /// <summary>
    /// Walks up the column. It returns true at a spawn tab or under a token that can fall, and
    /// false at the top or under a token that cannot fall. Empty tabs pass the question upward, so
    /// spawn, empty, empty, this gives true.
    /// </summary>
    bool RecebeDeCima()
    {
        if (Spawn) return true;
        BoardTab cima = board.BoardTabinColunaLinha(Coluna, Linha - 1, true);
        if (cima == null) return false;
        if (cima.TemAlgo()) return cima.Token.PodeCair();
        return cima.RecebeDeCima();
    }

    public bool TemObjectoPodePular()
    {
        return TemAlgo() && Token.PodeCair();
    }

    /// <summary>
    /// Each hit peels one ice layer (Gelo 2 to 1 to 0) and adds score. Returning true tells
    /// Token.Atinge the hit went on the ice, so the token lives. Setting TempoParado to -0.5 keeps
    /// the token out of matches for half a second.
    /// </summary>
    public bool QuebraSeTiverAlgo()
    {
        if (Gelo <= 0) return false;
        Gelo--;
        Atualiza();
        Main.main.player.Score += Main.main.ScoreObstaculo;
        SoundManager.PlaySFX("sfx-ice-break");
        if (Token != null) Token.TempoParado = -0.5f;
        return true;
    }

    public void KillSpecialToken()
    {
        if (TokenSpecial <= 0) return;
        LevelObjective destino = LevelObjectives.instance ? LevelObjectives.instance.GetSpecialObjective("token_special_" + TokenSpecial) : null;
        if (destino != null) Token.LancaParticula(transform.position, destino, "token_special_" + TokenSpecial);
        TokenSpecial = 0;
    }

    public void FadeIn(float _delay)
    {
        Anima(Vector3.zero, Vector3.one, _delay);
    }

    public void FadeOut(float _delay)
    {
        Anima(Vector3.one, Vector3.zero, _delay);
    }

    void Anima(Vector3 _de, Vector3 _para, float _delay)
    {
        // Keeps the longest pending fade, and FixedUpdate spawns nothing until it runs out. A
        // delay of 0.2 holds spawning for at least 0.7 s.
        board.FadingTickCount = Mathf.Max(board.FadingTickCount, _delay + 0.5f);
        foreach (GameObject go in new[] { gameObject, Token != null ? Token.gameObject : null })
        {
            if (go == null) continue;
            LeanTween.cancel(go);
            go.transform.localScale = _de;
            LeanTween.scale(go, _para, 0.5f).setDelay(_delay).setEase(LeanTweenType.easeOutSine);
        }
    }

    public void GlowAndTreme()
    {
        if (Token != null) Token.Treme(1f);
    }

    /// <summary>
    /// Pool callback that makes a reused tab start with no token.
    /// </summary>
    void OnDespawned()
    {
        LeanTween.cancel(gameObject);
        Token = null;
    }
}

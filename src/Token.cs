/*
 * A pooled board piece (a coloured token, a Bomb, SuperBomb or Joker, or an obstacle) attached to
 * one BoardTab. Update slides it toward its tab, so moving a piece means re-attaching it with
 * Anexa, Derruba or TrocaTabs and letting Update animate the move. Input either swaps neighbours
 * or pops groups, depending on the board's MatchMode. CheckCombinados measures the still lines
 * through a token, and FazCombinacao then kills the whole group and may leave a power behind.
 * Atinge is the single entry point for damage: it breaks ice or vines first, and only then calls
 * Mata, which scores, feeds goals and power bars, and sets off any power.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class Token : MonoBehaviour
{
    /// <summary>
    /// Live tokens: SpawnToken adds them, OnDespawned removes them, and a dying Joker scans this
    /// list for its colour.
    /// </summary>
    public static List<Token> TokenList = new List<Token>();
    /// <summary>
    /// Set by a swap that made a line; FazCombinacao prefers this token as the one left behind as a
    /// power.
    /// </summary>
    private static Token UltimoMovido;

    public TokenInfo Info = new TokenInfo();
    public string spriteId = string.Empty;
    public BoardTab AnexadoEm;
    public string PresoPattern = string.Empty;
    public bool Blocked;
    public bool Morrendo;
    public bool PoweredBomb;
    /// <summary>
    /// Seconds resting at its tab. A hit sets it to -0.5, and a negative value keeps the token out
    /// of matches until Update counts it back up.
    /// </summary>
    public float TempoParado;
    /// <summary>
    /// Set by CheckCombinados: each line of 3 or more adds its length minus one. A row of 3 gives
    /// 2, and a row of 3 crossed by a column of 4 gives 5.
    /// </summary>
    public int CombinandoComTotal;

    public tk2dSprite Sprite;
    public tk2dSprite SpecialSprite;
    public tk2dSprite PresoSprite;

    private int CombinaH;
    private int CombinaV;
    private float Velocidade = 300f;
    private float MorrendoTickCount;
    private float MorrendoTempo;
    private float TremeTickCount;
    /// <summary>
    /// The partner of a swap that made no line; both tokens point at each other until Update swaps
    /// them back.
    /// </summary>
    private Token TrocaVolta;

    void OnSpawned()
    {
        Info = new TokenInfo();
        spriteId = string.Empty;
        PresoPattern = string.Empty;
        Blocked = Morrendo = PoweredBomb = false;
        TempoParado = 0;
        CombinandoComTotal = 0;
        TremeTickCount = 0;
        TrocaVolta = null;
        Velocidade = 300f;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector3.zero;
    }

    void OnDespawned()
    {
        LeanTween.cancel(gameObject);
        TokenList.Remove(this);
        // Clears the tab's link only if the tab still points at this token, so a newer token keeps
        // its tab.
        if (AnexadoEm != null && AnexadoEm.Token == this) AnexadoEm.Token = null;
        if (Board.board != null && Board.board.TokenEmFoco == this) Board.board.TokenEmFoco = null;
    }

    public void Anexa(BoardTab _tab)
    {
        AnexadoEm = _tab;
        _tab.Token = this;
    }

    public void Configura(TipoToken _tipo, string _sprite)
    {
        Info = new TokenInfo();
        Info.Configure(_tipo);
        PoweredBomb = _tipo == TipoToken.Bomb || _tipo == TipoToken.SuperBomb;

        if (EhToken())
        {
            // A given sprite always wins; otherwise the current colour stays, and a colour is
            // picked only when the token has none. This lets FazCombinacao turn a token into a
            // power of the same colour.
            if (_sprite != string.Empty) spriteId = _sprite;
            else if (spriteId == string.Empty) TrocaTipo(string.Empty);
        }
        else
        {
            spriteId = _tipo == TipoToken.Butterfly ? "butterfly1" : Info.TokenSprite;
        }

        Atualiza();
    }

    void Atualiza()
    {
        if (Sprite != null) Sprite.SetSprite(spriteId);
        // Bomb, SuperBomb, Joker and Butterfly get the overlay; && binds before ||.
        bool especial = Info.TipoToken != TipoToken.Token && EhToken() || Info.TipoToken == TipoToken.Butterfly;
        if (SpecialSprite != null)
        {
            SpecialSprite.gameObject.SetActive(especial);
            if (especial) SpecialSprite.SetSprite(Info.TokenSprite);
        }
        if (PresoSprite != null)
        {
            PresoSprite.gameObject.SetActive(PresoPattern != string.Empty);
            if (PresoPattern != string.Empty) PresoSprite.SetSprite(PresoPattern);
        }
    }

    public void TrocaTipo(string _sprite)
    {
        if (_sprite == string.Empty)
        {
            List<string> disponiveis = Board.board.Info.AvailableTokens;
            // With no available tokens the colour is "token1", and with one it is that one.
            // Otherwise it re-rolls until the colour differs from the current one, which relies on
            // the list holding two different names.
            if (disponiveis == null || disponiveis.Count == 0) _sprite = "token1";
            else if (disponiveis.Count == 1) _sprite = disponiveis[0];
            else
                do { _sprite = disponiveis[Random.Range(0, disponiveis.Count)]; } while (_sprite == spriteId);
        }

        spriteId = _sprite;
        Atualiza();
    }

    public bool EhToken()
    {
        TipoToken t = Info.TipoToken;
        return t == TipoToken.Token || t == TipoToken.Bomb || t == TipoToken.SuperBomb || t == TipoToken.Joker;
    }

    public bool Combinavel()
    {
        return !Morrendo && EhToken();
    }

    bool Parado()
    {
        // Only still tokens join lines in CheckCombinados and FazCombinacao: on their tab, rested,
        // and not blocked, swapping back or shaking.
        return NaPosicaoAnexado() && TempoParado >= 0 && !Blocked && TrocaVolta == null && TremeTickCount <= 0;
    }

    public Vector3 PosicaoAnexado()
    {
        return AnexadoEm.transform.localPosition + new Vector3(0, 0, -1);
    }

    public bool NaPosicaoAnexado()
    {
        return AnexadoEm != null && (transform.localPosition - PosicaoAnexado()).sqrMagnitude < 0.01f;
    }

    public bool PodeCair()
    {
        return !Morrendo && !Blocked && Info.PodeCair && PresoPattern == string.Empty && TrocaVolta == null && AnexadoEm != null && AnexadoEm.FallBlockedTickCount <= 0;
    }

    public bool PodeFocar(bool _verificaBoard)
    {
        return AnexadoEm != null && !Morrendo && !Blocked && Info.PodeCair && PresoPattern == string.Empty && TrocaVolta == null && NaPosicaoAnexado()
            && (!_verificaBoard || (Board.board.PodeFocar() && Board.board.Rotating == RotatingStatus.NoRotate));
    }

    /// <summary>
    /// Re-attaches the token without moving its transform; Update then slides it to the new tab.
    /// </summary>
    public void Derruba(int _coluna, int _linha)
    {
        if (AnexadoEm != null && AnexadoEm.Token == this) AnexadoEm.Token = null;
        Anexa(Board.board.Tabs[_coluna, _linha]);
    }

    public void MovePara(int _coluna, int _linha)
    {
        transform.localPosition = Board.board.Tabs[_coluna, _linha].transform.localPosition + new Vector3(0, 0, -1);
    }

    /// <summary>
    /// Swaps the tab links only; Update animates both tokens to their new places.
    /// </summary>
    void TrocaTabs(Token _outro)
    {
        BoardTab meu = AnexadoEm;
        Anexa(_outro.AnexadoEm);
        _outro.Anexa(meu);
    }

    public void FazShuffleCom(Token _outro)
    {
        TrocaTabs(_outro);
    }

    public void Treme(float _tempo)
    {
        TremeTickCount = _tempo;
    }

    void Update()
    {
        if (AnexadoEm == null) return;

        if (Morrendo)
        {
            MorrendoTickCount -= Time.deltaTime;
            transform.localScale = Vector3.one * Mathf.Clamp01(MorrendoTickCount / MorrendoTempo);
            if (MorrendoTickCount <= 0) PoolManager.Pools["BoardItems"].Despawn(transform);
            return;
        }

        Vector3 destino = PosicaoAnexado();
        if ((transform.localPosition - destino).sqrMagnitude > 0.01f)
        {
            // Accelerates while away from its tab, by 50 per frame at 60 fps, from 300 up to 1500.
            // Moving also resets TempoParado and the board's LastMovimentTickCount.
            Velocidade = Mathf.Min(Velocidade + 3000f * Time.deltaTime, 1500f);
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, destino, Velocidade * Time.deltaTime);
            TempoParado = 0;
            Board.board.LastMovimentTickCount = 0;
        }
        else
        {
            transform.localPosition = destino;
            Velocidade = 300f;
            TempoParado += Time.deltaTime;
        }

        // A swap that made no match goes back once both tokens have arrived.
        if (TrocaVolta != null && NaPosicaoAnexado() && TrocaVolta.NaPosicaoAnexado())
        {
            Token outro = TrocaVolta;
            // Both links are cleared first, so the swap back happens only once.
            TrocaVolta = null;
            outro.TrocaVolta = null;
            TrocaTabs(outro);
        }

        if (TremeTickCount > 0)
        {
            TremeTickCount -= Time.deltaTime;
            // Rocks up to 12 degrees each way, then settles at 0.
            transform.localEulerAngles = new Vector3(0, 0, TremeTickCount > 0 ? Mathf.Sin(TremeTickCount * 40f) * 12f : 0);
        }
    }

    // Input (swap mode: press a token, then click or move onto a neighbour; pop and chain modes: click a group)

    void OnMouseDown()
    {
        Board b = Board.board;
        if (!PodeFocar(true)) return;

        if (b.MatchMode != MatchMode.mmSwap)
        {
            Estoura();
            return;
        }

        // Clicking the selected token again deselects it, clicking a neighbour tries the swap, and
        // any other token becomes the selection.
        if (b.TokenSelecionado == this)
            b.TokenSelecionado = null;
        else if (b.TokenSelecionado != null && b.TokenSelecionado.Vizinho(this))
        {
            b.TokenSelecionado.TentaTroca(this);
            b.TokenSelecionado = null;
        }
        else
            b.TokenSelecionado = this;
    }

    void OnMouseEnter()
    {
        Board b = Board.board;
        b.TokenEmFoco = this;

        // Dragging onto a neighbour with the button held also swaps, but only while
        // PowerBar.PoderAtivo is null.
        if (Input.GetMouseButton(0) && PowerBar.PoderAtivo == null && b.MatchMode == MatchMode.mmSwap && b.TokenSelecionado != null && b.TokenSelecionado != this && b.TokenSelecionado.Vizinho(this) && PodeFocar(true))
        {
            b.TokenSelecionado.TentaTroca(this);
            b.TokenSelecionado = null;
        }
    }

    void OnMouseExit()
    {
        if (Board.board.TokenEmFoco == this) Board.board.TokenEmFoco = null;
    }

    bool Vizinho(Token _outro)
    {
        // Neighbours share an edge (Manhattan distance 1), so diagonals don't count.
        return AnexadoEm != null && _outro.AnexadoEm != null && Mathf.Abs(AnexadoEm.Coluna - _outro.AnexadoEm.Coluna) + Mathf.Abs(AnexadoEm.Linha - _outro.AnexadoEm.Linha) == 1;
    }

    void TentaTroca(Token _outro)
    {
        Board b = Board.board;
        if (!PodeFocar(true) || !_outro.PodeFocar(true)) return;
        if (Main.main.player.GameMode == GameMode.gmChallenge && b.Statistics.Movements >= b.Info.MovementsLimit) return;
        b.HintTickCount = 0;

        // A joker acts only with a combinable partner; otherwise the two pieces go through the
        // normal swap.
        Token joker = Info.TipoToken == TipoToken.Joker && _outro.Combinavel() ? this : _outro.Info.TipoToken == TipoToken.Joker && Combinavel() ? _outro : null;
        if (joker != null)
        {
            // A joker swapped with a token clears that token's colour.
            b.Statistics.Movements++;
            // The joker takes the partner's colour and no swap is made; when the joker dies, Mata
            // hits every combinable token of that colour.
            joker.spriteId = (joker == this ? _outro : this).spriteId;
            joker.Atinge();
            return;
        }

        TrocaTabs(_outro);
        SoundManager.PlaySFX("sfx-token-swap");

        // Both tokens are checked at their new tabs without the stillness test, since they are
        // still sliding. Only a swap that makes a line costs a move; the others go back through
        // TrocaVolta.
        if (FazLinha() || _outro.FazLinha())
        {
            b.Statistics.Movements++;
            UltimoMovido = this;
        }
        else
        {
            TrocaVolta = _outro;
            _outro.TrocaVolta = this;
        }
    }

    bool FazLinha()
    {
        // Needs three in a line through this token: one match to the left and one to the right
        // gives 1 + 1 + 1 = 3.
        return 1 + ContaLinha(-1, 0, false) + ContaLinha(1, 0, false) >= 3 || 1 + ContaLinha(0, -1, false) + ContaLinha(0, 1, false) >= 3;
    }

    void Estoura()
    {
        Board b = Board.board;
        b.TokensSelecionados.Clear();
        SelecionaVizinhos();
        // Pops only groups of 3 or more; a smaller group does nothing and costs no move.
        if (b.TokensSelecionados.Count >= 3)
        {
            b.Statistics.Movements++;
            b.Statistics.Matchs++;
            b.HintTickCount = 0;
            foreach (Token t in b.TokensSelecionados.ToArray()) t.Atinge();
        }
        b.TokensSelecionados.Clear();
    }

    public void SelecionaVizinhos()
    {
        List<Token> selecionados = Board.board.TokensSelecionados;
        // A flood fill over the four neighbours with the same spriteId. The Contains check stops
        // revisits, and only combinable tokens join the group or spread it.
        if (!Combinavel() || selecionados.Contains(this)) return;
        selecionados.Add(this);

        for (int d = 0; d < 4; d++)
        {
            Token t = Board.board.BoardTokenInColunaLinha(AnexadoEm.Coluna + (d == 0 ? 1 : d == 1 ? -1 : 0), AnexadoEm.Linha + (d == 2 ? 1 : d == 3 ? -1 : 0));
            if (t != null && t.spriteId == spriteId) t.SelecionaVizinhos();
        }
    }

    // Matching

    bool CombinaComUm(Token _outro, bool _parado)
    {
        // A match needs another combinable token of the same colour on a tab with the same
        // KeyIndex, so KeyIndex splits the board into areas. With _parado set, that token must
        // also be still.
        return _outro != null && _outro != this && _outro.Combinavel() && _outro.spriteId == spriteId && _outro.AnexadoEm.KeyIndex == AnexadoEm.KeyIndex && (!_parado || _outro.Parado());
    }

    public bool CombinaCom(Token _a, Token _b)
    {
        return Combinavel() && CombinaComUm(_a, false) && CombinaComUm(_b, false) && _a != _b && _a.AnexadoEm.KeyIndex == _b.AnexadoEm.KeyIndex;
    }

    /// <summary>
    /// Counts the matching tokens in a row, starting from the next tab in direction (_dc, _dl) and
    /// leaving out this token; the first non-match ends the count.
    /// </summary>
    int ContaLinha(int _dc, int _dl, bool _parado)
    {
        int n = 0;
        int c = AnexadoEm.Coluna + _dc;
        int l = AnexadoEm.Linha + _dl;

        while (CombinaComUm(Board.board.BoardTokenInColunaLinha(c, l), _parado))
        {
            n++;
            c += _dc;
            l += _dl;
        }

        return n;
    }

    public void CheckCombinados()
    {
        CombinandoComTotal = 0;
        CombinaH = CombinaV = 1;
        if (!Combinavel() || !Parado()) return;

        CombinaH = 1 + ContaLinha(-1, 0, true) + ContaLinha(1, 0, true);
        CombinaV = 1 + ContaLinha(0, -1, true) + ContaLinha(0, 1, true);
        CombinandoComTotal = (CombinaH >= 3 ? CombinaH - 1 : 0) + (CombinaV >= 3 ? CombinaV - 1 : 0);
    }

    void AdicionaLinha(List<Token> _grupo, int _dc, int _dl)
    {
        int c = AnexadoEm.Coluna + _dc;
        int l = AnexadoEm.Linha + _dl;
        Token t;

        while (CombinaComUm(t = Board.board.BoardTokenInColunaLinha(c, l), true))
        {
            if (!_grupo.Contains(t)) _grupo.Add(t);
            c += _dc;
            l += _dl;
        }
    }

    /// <summary>
    /// Kills the whole group joined to this token: 3 in a line die, 4 leave a Bomb, 5 a SuperBomb
    /// and two crossing lines a Joker. Obstacles next to the group are hit too.
    /// </summary>
    public void FazCombinacao()
    {
        // A value below 2 means there is no line of 3 through this token.
        if (Morrendo || CombinandoComTotal <= 1) return;

        List<Token> grupo = new List<Token> { this };
        // Grows the group breadth-first: each member adds the lines its own CombinaH and CombinaV
        // allow, so crossing lines join. These are the values CheckCombinados last set on each
        // member.
        for (int i = 0; i < grupo.Count; i++)
        {
            Token t = grupo[i];
            if (t.CombinaH >= 3) { t.AdicionaLinha(grupo, -1, 0); t.AdicionaLinha(grupo, 1, 0); }
            if (t.CombinaV >= 3) { t.AdicionaLinha(grupo, 0, -1); t.AdicionaLinha(grupo, 0, 1); }
        }

        int maior = 0;
        Token cruz = null;
        foreach (Token t in grupo)
        {
            maior = Mathf.Max(maior, Mathf.Max(t.CombinaH, t.CombinaV));
            if (t.CombinaH >= 3 && t.CombinaV >= 3) cruz = t;
            t.CombinandoComTotal = 0;
        }

        // A line of 5 or more gives a SuperBomb, otherwise a crossing gives a Joker, otherwise a
        // line of 4 gives a Bomb. An L of 3 and 3 gives a Joker; a row of 4 gives a Bomb.
        TipoToken novo = maior >= 5 ? TipoToken.SuperBomb : cruz != null ? TipoToken.Joker : maior == 4 ? TipoToken.Bomb : TipoToken.Token;
        Token fica = null;
        if (novo != TipoToken.Token)
        {
            // The power goes to the last moved token if it is in the group, otherwise to the
            // crossing token, otherwise to this one, otherwise to any member. Only plain tokens
            // qualify, so power tokens already in the group still die.
            foreach (Token t in new[] { grupo.Contains(UltimoMovido) ? UltimoMovido : null, cruz, this })
                if (fica == null && t != null && t.Info.TipoToken == TipoToken.Token) fica = t;
            if (fica == null) fica = grupo.Find(t => t.Info.TipoToken == TipoToken.Token);
        }

        Board b = Board.board;
        b.Statistics.Matchs++;
        b.HintTickCount = 0;
        SoundManager.PlaySFX("sfx-token-match");
        if (spriteId == "token17" && LevelTutorial.instance) LevelTutorial.instance.FezMatchPickAxe = true;

        // Obstacles beside the group are gathered before the group dies, then hit once each after
        // the power forms.
        List<Token> vizinhos = new List<Token>();
        foreach (Token t in grupo)
        {
            for (int d = 0; d < 4; d++)
            {
                Token v = b.BoardTokenInColunaLinha(t.AnexadoEm.Coluna + (d == 0 ? 1 : d == 1 ? -1 : 0), t.AnexadoEm.Linha + (d == 2 ? 1 : d == 3 ? -1 : 0));
                if (v != null && !v.EhToken() && !vizinhos.Contains(v)) vizinhos.Add(v);
            }
        }

        foreach (Token t in grupo)
            if (t != fica) t.Atinge();

        if (fica != null)
        {
            // The survivor keeps its colour and becomes the new power.
            fica.Configura(novo, fica.spriteId);
            if (novo == TipoToken.Joker) b.Statistics.Joker++;
            else b.Statistics.Bomb++;
        }

        foreach (Token v in vizinhos) v.Atinge();
    }

    // Hits and death

    /// <summary>
    /// A hit breaks the tab's ice or frees the token from vines first; only a free token dies.
    /// </summary>
    public void Atinge()
    {
        if (Morrendo) return;
        // Ice is tried before vines, and breaking a layer skips the vine check. A trapped token
        // under one ice layer therefore takes three hits: one for the ice, one for the vines, and
        // one to kill it.
        if (AnexadoEm.QuebraSeTiverAlgo() || CheckPreso())
        {
            TempoParado = -0.5f;
            return;
        }
        Mata(1);
    }

    public bool CheckPreso()
    {
        if (PresoPattern == string.Empty) return false;
        PresoPattern = string.Empty;
        Atualiza();
        Main.main.player.Score += Main.main.ScoreObstaculo;
        SoundManager.PlaySFX("sfx-vine-break");
        return true;
    }

    public void Mata(float _tempo)
    {
        // These guards make death run once; later hits on a dying token are ignored.
        if (Morrendo || AnexadoEm == null) return;
        Morrendo = true;
        AnexadoEm.KillSpecialToken();
        // _tempo scales the shrink and is floored at 0.1, so the 1 that Atinge passes gives 0.3 s.
        MorrendoTempo = MorrendoTickCount = 0.3f * Mathf.Max(_tempo, 0.1f);

        Board b = Board.board;
        b.LastMovimentTickCount = 0;
        Main.main.player.Score += EhToken() ? Main.main.ScorePorToken : Main.main.ScoreObstaculo;

        // A particle flies to the goal's on-screen objective only when such a goal and objective
        // exist.
        BoardObjective objetivo = Objetivo();
        if (objetivo != null && objetivo.LevelObjective != null) LancaParticula(transform.position, objetivo.LevelObjective, spriteId);

        PowerBar barra = Barra();
        if (barra != null)
            PoolManager.Pools["BoardItems"].Spawn("PowerUpSprite", transform.position, Quaternion.identity).GetComponent<PowerUpSprite>().SetDestino(barra, spriteId);

        int c = AnexadoEm.Coluna, l = AnexadoEm.Linha;

        // The piece's power goes off as it dies: a Joker hits every combinable token of its
        // colour, and an armed Bomb hits its 3x3 block.
        if (Info.TipoToken == TipoToken.Joker)
        {
            foreach (Token t in TokenList)
                if (t.spriteId == spriteId && t.Combinavel()) t.Atinge();
        }
        else if (PoweredBomb && Info.TipoToken == TipoToken.Bomb)
        {
            SoundManager.PlaySFX("sfx-bomb");
            for (int dc = -1; dc <= 1; dc++)
                for (int dl = -1; dl <= 1; dl++)
                {
                    Token t = b.BoardTokenInColunaLinha(c + dc, l + dl);
                    // The centre of the block is this token, already dying, so that hit does
                    // nothing.
                    if (t != null) t.Atinge();
                }
        }
        else if (PoweredBomb && Info.TipoToken == TipoToken.SuperBomb)
        {
            SoundManager.PlaySFX("sfx-bomb");
            for (int dc = -2; dc <= 2; dc++)
                for (int dl = -2; dl <= 2; dl++)
                {
                    BoardTab tab = b.BoardTabinColunaLinha(c + dc, l + dl, true);
                    if (tab == null || tab == AnexadoEm || !tab.TemAlgo()) continue;
                    // Each occupied tab in the 5x5 except its own gets a Power_Dragon, whose last
                    // argument is 0.4 at ring 1 and 0.5 at ring 2.
                    PoolManager.Pools["BoardItems"].Spawn("Power_Dragon", transform.position, Quaternion.identity).GetComponent<Power_Dragon>()
                        .SetToken(transform.position, tab, false, 0.3f + 0.1f * Mathf.Max(Mathf.Abs(dc), Mathf.Abs(dl)));
                }
        }
    }

    BoardObjective Objetivo()
    {
        BoardObjectives o = Board.board.Objectives;
        if (o == null) return null;
        if (Info.TipoToken == TipoToken.Butterfly) return o.Butterfly;
        if (Info.TipoToken == TipoToken.Seed) return o.Seed;
        if (!EhToken()) return null;

        // Only token goals with a target count, and the first whose spriteID equals this colour is
        // used.
        foreach (BoardObjective obj in new[] { o.Token1, o.Token2, o.Token3, o.Token4, o.Token5 })
            if (obj != null && obj.Qtde > 0 && obj.spriteID == spriteId) return obj;

        return null;
    }

    PowerBar Barra()
    {
        if (!LevelInterface.instance) return null;
        // Four colours feed the four power bars; every other colour feeds none.
        switch (spriteId)
        {
            case "token15": return LevelInterface.instance.Power1;
            case "token18": return LevelInterface.instance.Power2;
            case "token16": return LevelInterface.instance.Power3;
            case "token17": return LevelInterface.instance.Power4;
        }
        return null;
    }

    public static void LancaParticula(Vector3 _posicao, LevelObjective _destino, string _sprite)
    {
        PoolManager.Pools["BoardItems"].Spawn("TokenParticle", _posicao, Quaternion.identity).GetComponent<TokenParticle>().SetDestino(_destino, _sprite);
    }
}

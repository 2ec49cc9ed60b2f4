/*
 * Runs a match-three board as a singleton MonoBehaviour. It builds a grid of BoardTab objects from
 * the "BoardItems" pool, fills it with tokens, and each frame drives rotation, falling, matching,
 * hints and the end of a level. Update advances timers, animates a pending 90-degree turn through
 * ControlRotation and watches Objectives, while FixedUpdate settles falls and, in swap mode,
 * combinations once FadingTickCount has run out. A rotation is first shown by turning the
 * transform, then committed by remapping Tabs so the transform can return to zero. Status gates
 * which per-frame steps run, and NewBoard must create Tabs before any other method that reads the
 * grid.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using System;
using System.IO;

public class Board : MonoBehaviour
{

    /// <summary>
    /// Last Board to run Awake; FixedUpdate reads MatchMode through this reference rather than
    /// through this.
    /// </summary>
    public static Board board;
    public Camera BoardCamera;
    public tk2dCamera CameraBackground;
    public BoardConfiguration Configuration;
    public BoardEditor Editor;
    public bool EditorMode;
    /// <summary>
    /// Counted down in FixedUpdate; while it is above zero, falls and swap-mode combination checks
    /// are paused and PodeFocar returns false.
    /// </summary>
    public float FadingTickCount;
    public GameObject Foco;
    /// <summary>
    /// Seconds of active play since the last hint; Update shows a hint and resets it to zero once
    /// it passes 10.
    /// </summary>
    public float HintTickCount;
    public BoardInfo Info;
    /// <summary>
    /// Grows by deltaTime every frame. The finish phase waits for it to reach 1, and sets it to -3
    /// after detonating tokens, which gives a 4-second pause before the next finish check.
    /// </summary>
    public float LastMovimentTickCount;
    /// <summary>
    /// Set to 0.2 when a rotation is committed and counted down in ControlRotation.
    /// </summary>
    public float LastRotationTickCount;
    public BoardObjectives Objectives;
    public BoardStatistics Statistics;
    /// <summary>
    /// Set to one second by every fall in DerrubaObjeto and counted down in ControlRotation;
    /// PodeRotacionar refuses while it is still positive.
    /// </summary>
    private float TimeBloqueiaRotacao;
    public Token TokenEmFoco;
    public string _Background;
    [SerializeField] private MatchMode _matchMode;
    private Token _tokenSelecionado;
    public Transform cachedTransform;
    /// <summary>
    /// Target Z angle of the rotation animation. It equals currentRotation when no turn is pending,
    /// which is what PodeRotacionar tests.
    /// </summary>
    public Vector3 desiredRotation;
    public float AparecendoSpeed = 8f;
    public RotatingStatus Rotating = RotatingStatus.NoRotate;
    public float RotationSpeed = 150f;
    public bool SpawnActive = true;
    public BoardStatus Status = BoardStatus.bsShowing;
    /// <summary>
    /// Tokens gathered by SelecionaVizinhos in pop and chain modes; ShowHint overwrites this list
    /// while probing and restores it before returning.
    /// </summary>
    public List<Token> TokensSelecionados = new List<Token>();
    public Vector3 currentRotation = new Vector3(0, 0, 0);
    public GameObject[] taskButtons;

    /// <summary>
    /// Indexed [column, row] and sized Info.TotalColunas by Info.TotalLinhas in NewBoard; it stays
    /// null until NewBoard runs.
    /// </summary>
    public BoardTab[,] Tabs { get; set; }

    /// <summary>
    /// Wraps _Background only; LoadBackground builds its prefab path from Info.Background, not from
    /// this property.
    /// </summary>
    public string Background
    {
        get
        {
            return _Background;
        }
        set
        {
            _Background = value;
        }
    }

    public Token TokenSelecionado
    {
        get
        {
            return _tokenSelecionado;
        }
        // Plays the click sound on every assignment, including the null that FixedUpdate assigns
        // when the selected token can no longer be focused.
        set
        {
            _tokenSelecionado = value;
            SoundManager.PlaySFX(SoundManager.Load("sfx-token-click"));
        }
    }

    public MatchMode MatchMode
    {
        get { return _matchMode; }
        // Keeps the player's MatchMode in step with the board's; the serialized field alone does
        // not update the player.
        set
        {
            _matchMode = value;
            Main.main.player.MatchMode = _matchMode;
        }
    }

    /// <summary>
    /// Runs before Start and registers this instance as the static board. Info must already be
    /// assigned in the scene, because its token list is replaced here.
    /// </summary>
    public void Awake() {
        board = this;
        Info.AvailableTokens = new List<string>();
        Statistics = new BoardStatistics();
        Rotating = RotatingStatus.NoRotate;
        cachedTransform = transform;
    }

    /// <summary>
    /// In editor mode the background is loaded here; during play it is left to whatever calls
    /// LoadBackground.
    /// </summary>
    private void Start()
    {
        if (EditorMode)
        {
            LoadBackground();
        }

        // Empties the static token list, which Update's finish phase and ShowHint both iterate.
        Token.TokenList.Clear();
    }

    public void LoadBackground()
    {
        // DestroyImmediate is what makes this loop end: the condition rereads childCount, and a
        // deferred Destroy would leave the count unchanged within the loop.
        while (CameraBackground.transform.childCount > 0)
        {
            DestroyImmediate(CameraBackground.transform.GetChild(0).gameObject);
        }

        // Loads the prefab "Prefabs/Backgrounds/bk" followed by Info.Background, then parents it
        // under the background camera at the world origin.
        GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/Backgrounds/bk" + Info.Background));
        obj.transform.parent = CameraBackground.transform;
        obj.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Rotation is advanced before any play logic, so a turn that finishes this frame has already
    /// remapped Tabs and rebuilt spawns before the checks below run.
    /// </summary>
    private void Update()
    {
        ControlRotation();
        LastMovimentTickCount += Time.deltaTime;

        if (isPlaying())
        {
            // Hint time and playing time only accrue in bsPlaying, so neither counts during
            // bsCompletedWaitFinish even though isPlaying is still true there.
            if (Status == BoardStatus.bsPlaying)
            {
                HintTickCount += Time.deltaTime;
                Statistics.TimePlaying += Time.deltaTime;
            }

            if (HintTickCount > 10)
            {
                ShowHint();
                HintTickCount = 0;
            }

            // Completing the objectives does not end the level at once; it starts the
            // wait-and-detonate phase handled below.
            if (Objectives.Completed())
            {
                Status = BoardStatus.bsCompletedWaitFinish;
            }
        }

        // Finish phase, which runs only after a full second without movement. Jokers are turned
        // into powered bombs and every powered bomb is triggered. The level completes only on a
        // pass in which nothing went off.
        if (Status == BoardStatus.bsCompletedWaitFinish && LastMovimentTickCount >= 1)
        {
            bool AlgoMorreu = false;

            foreach (Token t in Token.TokenList)
            {
                // A joker gets PoweredBomb set here, so the next check in the same iteration also
                // triggers it a second time and marks that something died.
                if (t.Info.TipoToken == TipoToken.Joker)
                {
                    t.PoweredBomb = true;
                    t.Mata(1);
                    LastMovimentTickCount = -3f;
                }

                // Each detonation pushes LastMovimentTickCount back to -3, so the next pass waits
                // four seconds for the board to settle.
                if (t.PoweredBomb)
                {
                    t.Mata(1);
                    AlgoMorreu = true;
                    LastMovimentTickCount = -3f;
                }
            }

            // Reached only when no powered bomb was left on the board, so LevelCompleted is called
            // once the chain of detonations has ended.
            if (!AlgoMorreu)
            {
                LevelCompleted();
            }
        }
    }

    /// <summary>
    /// The fade timer uses fixedDeltaTime because it is only consumed here; falls and combinations
    /// wait until it reaches zero.
    /// </summary>
    private void FixedUpdate()
    {
        if (FadingTickCount > 0) FadingTickCount -= Time.fixedDeltaTime;

        if (isPlaying())
        {
            if (FadingTickCount <= 0)
            {
                VerificaQuedas();
            }

            if (board.MatchMode == MatchMode.mmSwap && FadingTickCount <= 0)
            {
                VerificaCombinadosCom();
            }

            // Drops the selection when its token can no longer be focused. This goes through the
            // property, so the click sound plays.
            if (TokenSelecionado != null && !TokenSelecionado.PodeFocar(true)) TokenSelecionado = null;
        }

        Statistics.Update();
    }

    /// <summary>
    /// Ends the level: it hides the interface, fades the tabs out, plays the closing sounds, shows
    /// the completion dialog and logs the level.
    /// </summary>
    void LevelCompleted()
    {
        Status = BoardStatus.bsCompleted;
        LevelInterface.instance.Hide();
        // FadeOut sets Status to bsNotCompleted, so the bsCompleted written just above does not
        // persist once this method returns.
        FadeOut();

        SoundManager.PlaySFX("sfx-frame-show", false, 2.0f);
        SoundManager.StopMusic();
        SoundManager.PlaySFX("Queen's Garden - MFX 1");
        SoundManager.PlaySFX("sfx_trumpet", false, 3.5f);

        Utils.ShowDialog(LevelInterface.instance.formLevelCompleted, 3.5f);
        Log.instance.LogLevel();

        // Debug builds also append this level's statistics to log.csv in persistentDataPath.
        if (Debug.isDebugBuild)
        {
            string FileName = Path.Combine(Application.persistentDataPath, "log.csv");

            string text = string.Empty;

            if (File.Exists(FileName))
            {
                StreamReader read = new StreamReader(FileName);
                text = read.ReadToEnd();
                read.Close();
            }
            else
            {
                // First run only: writes a twelve-column header. The last column name carries the
                // line break, so the statistics row starts on a new line.
                text = string.Format(
                    "{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11}",
                    "Level", "Total Gold", "Time", "Movements", "Matchs", "Shuffle", "Joker", "Bomb", "Power Gopher", "Power Hummingbird", "Power Lightning", "Power Pickaxe\r\n");
            }

            // Statistics.ToExcel supplies the new row. The whole previous text is kept, and
            // WriteLine below adds a trailing newline.
            text += Statistics.ToExcel();

            // The file is rewritten in full with the old content plus the new row, not opened for
            // appending.
            StreamWriter write = new StreamWriter(FileName);
            write.WriteLine(text);
            write.Close();
        }
    }

    /// <summary>
    /// Decays the two rotation timers and animates a pending turn. When the angle reaches its
    /// target, the turn is committed into Tabs and the transform is reset to zero.
    /// </summary>
    private void ControlRotation()
    {
        if (TimeBloqueiaRotacao > 0)
        {
            TimeBloqueiaRotacao -= Time.deltaTime;
        }

        if (LastRotationTickCount > 0)
        {
            LastRotationTickCount -= Time.deltaTime;
        }

        if (Rotating != RotatingStatus.NoRotate)
        {
            // Steps toward the target at RotationSpeed degrees per second, clamped so it never
            // overshoots. At 150 a 90-degree turn takes 0.6 seconds, or about 2.5 degrees per
            // frame at 60 fps.
            if (currentRotation.z < desiredRotation.z)
            {
                currentRotation = new Vector3(
                    currentRotation.x,
                    currentRotation.y,
                    Mathf.Clamp(currentRotation.z + Time.deltaTime * RotationSpeed, currentRotation.z, desiredRotation.z));
            }

            if (currentRotation.z > desiredRotation.z)
            {
                currentRotation = new Vector3(
                    currentRotation.x,
                    currentRotation.y,
                    Mathf.Clamp(currentRotation.z - Time.deltaTime * RotationSpeed, desiredRotation.z, currentRotation.z));
            }

            gameObject.transform.eulerAngles = currentRotation;

            // Approximately tolerates float drift, and the clamps above make the values meet
            // exactly at the last step.
            if (Mathf.Approximately(currentRotation.z, desiredRotation.z))
            {
                currentRotation = desiredRotation;
                // Scratch copy that lets each remap read the old layout while Tabs is being
                // overwritten.
                BoardTab[,] tempTabs = new BoardTab[Info.TotalColunas, Info.TotalLinhas];

                // One remap is one quarter turn. Three in a row give the same layout as one
                // quarter turn the other way, so right turns reuse the single remap.
                if (Rotating == RotatingStatus.RotateRight)
                {
                    RotacionaDefinitivamente(tempTabs);
                    RotacionaDefinitivamente(tempTabs);
                    RotacionaDefinitivamente(tempTabs);
                }
                else
                {
                    RotacionaDefinitivamente(tempTabs);
                }

                Rotating = RotatingStatus.NoRotate;
                // Resets every angle to zero. From here the on-screen layout comes entirely from
                // the remapped Tabs and the tabs' own positions.
                currentRotation = Vector3.zero;
                desiredRotation = Vector3.zero;
                gameObject.transform.eulerAngles = Vector3.zero;

                // Spawn points depend on which visible tab is at the top of each column, so they
                // are rebuilt for the new orientation.
                CreateSpawn();
                LastRotationTickCount = .2f;
            }
        }
    }

    /// <summary>
    /// Rotates the grid contents by one quarter turn. Each tab is moved to its new cell, given its
    /// new coordinates and reconfigured, and any token on it is moved to follow.
    /// </summary>
    void RotacionaDefinitivamente(BoardTab[,] tempTabs)
    {
        for (int col = 0; col <= Info.TotalColunas - 1; col++)
        {
            for (int row = 0; row <= Info.TotalLinhas - 1; row++)
            {
                // Copies the full grid first so no source cell is read after it has been
                // overwritten.
                tempTabs[col, row] = Tabs[col, row];
            }
        }

        for (int col = 0; col <= Info.TotalColunas - 1; col++)
        {
            for (int row = 0; row <= Info.TotalLinhas - 1; row++)
            {
                // Cell (col, row) goes to (TotalColunas-1-row, col). On a 9x9 board, (2,5) goes to
                // (3,2) and (0,0) goes to (8,0). Because the row feeds the column index and the
                // column feeds the row index, the board must be square.
                Tabs[Info.TotalColunas - 1 - row, col] = tempTabs[col, row];
                Tabs[Info.TotalColunas - 1 - row, col].Coluna = Info.TotalColunas - 1 - row;
                Tabs[Info.TotalColunas - 1 - row, col].Linha = col;
                Tabs[Info.TotalColunas - 1 - row, col].Configure();
                // Turns the tab's own graphics to match the quarter turn applied to its position.
                tempTabs[col, row].RotacionaDireita();

                if (tempTabs[col, row].TemAlgo())
                {
                    // Tokens are moved explicitly because a token keeps its own position, apart
                    // from the tab it sits on.
                    tempTabs[col, row].Token.MovePara(Info.TotalColunas - 1 - row, col);
                }
            }
        }
    }

    /// <summary>
    /// Two passes: the first has every tab compute its combination counts, and the second makes
    /// combinations. All counts are therefore computed from the same board state before any token
    /// is changed.
    /// </summary>
    public void VerificaCombinadosCom()
    {
        for (int a = 0; a < Info.TotalColunas - 1; a++)
        {
            for (int b = 0; b < Info.TotalLinhas - 1; b++)
            {
                if (Tabs[a, b] != null)
                {
                    Tabs[a, b].CheckCombinadosCom();
                }
            }
        }

        for (int a = 0; a < Info.TotalColunas - 1; a++)
        {
            for (int b = 0; b < Info.TotalLinhas - 1; b++)
            {
                if (Tabs[a, b] != null && Tabs[a, b].Token != null)
                {
                    // Only tokens whose CombinandoComTotal exceeds one trigger FazCombinacao.
                    if (Tabs[a, b].Token.CombinandoComTotal > 1) Tabs[a, b].Token.FazCombinacao();
                }
            }
        }
    }

    /// <summary>
    /// Returns every existing tab and token to the "BoardItems" pool, then spawns a fresh tab for
    /// every cell and starts a new set of objectives.
    /// </summary>
    public void NewBoard()
    {
        if (Tabs != null)
        {
            // Enumerating a 2D array visits every cell. The Unity bool test skips empty or
            // destroyed tabs.
            foreach (BoardTab tab in Tabs)
            {
                if (tab)
                {
                    if (tab.Token)
                    {
                        // The token is despawned before the tab that holds it.
                        PoolManager.Pools["BoardItems"].Despawn(tab.Token.transform);
                    }

                    PoolManager.Pools["BoardItems"].Despawn(tab.transform);
                }
            }
        }

        // The grid size comes from Info, so Info.TotalColunas and Info.TotalLinhas must be set
        // before this call.
        Tabs = new BoardTab[Info.TotalColunas, Info.TotalLinhas];

        for (int col = 0; col < Info.TotalColunas; col++)
        {
            for (int row = 0; row < Info.TotalLinhas; row++)
            {
                BoardTab newTab = PoolManager.Pools["BoardItems"].Spawn("Tab").GetComponent<BoardTab>();
                newTab.transform.parent = transform;
                // Init receives the board and the cell coordinates, and the tab is parented under
                // the board so it turns with the rotation animation.
                newTab.Init(this, col, row);
                Tabs[col, row] = newTab;
            }
        }

        Objectives = new BoardObjectives();
    }

    /// <summary>
    /// Spawns a token on each visible, empty tab that is not marked Emptyatstart.
    /// </summary>
    void FillWithTokens()
    {
        for (int col = 0; col < Info.TotalColunas - 1; col++)
        {
            for (int row = 0; row < Info.TotalLinhas - 1; row++)
            {
                if (Tabs[col, row].Visible && !Tabs[col, row].TemAlgo() && !Tabs[col, row].Emptyatstart){ 
                    Tabs[col, row].SpawnToken();
                }
            }
        }
    }

    /// <summary>
    /// The bounds checks short-circuit before Tabs is indexed, so an out-of-range or empty cell
    /// returns null instead of throwing.
    /// </summary>
    public Token BoardTokenInColunaLinha(int col, int row)
    {
        if (col >= 0 && row >= 0 && col <= Info.TotalColunas - 1 && row <= Info.TotalLinhas - 1 && Tabs[col, row].TemAlgo())
        {
            return Tabs[col, row].Token;
        }

        return null;
    }

    /// <summary>
    /// Returns false for cells off the board or empty, and otherwise compares the token's type.
    /// </summary>
    public bool CheckTipoTokenInColunaLinha(int col, int row, TipoToken _tipo)
    {
        if (col >= 0 && row >= 0 && col <= Info.TotalColunas - 1 && row <= Info.TotalLinhas - 1 && Tabs[col, row].TemAlgo())
        {
            return Tabs[col, row].Token.Info.TipoToken == _tipo;
        }

        return false;
    }

    /// <summary>
    /// With _OnlyVisible set, hidden tabs are treated like cells off the board and yield null.
    /// CreateSpawn relies on this.
    /// </summary>
    public BoardTab BoardTabinColunaLinha(int col, int row, bool _OnlyVisible = false)
    {
        if (col >= 0 && row >= 0 && col <= Info.TotalColunas - 1 && row <= Info.TotalLinhas - 1)
        {
            if (!_OnlyVisible || Tabs[col, row].Visible)
            {
                return Tabs[col, row];
            }
        }

        return null;
    }

    /// <summary>
    /// Breaks up three-in-a-row runs that are already on the board. Walking from the bottom-right
    /// corner, each token is compared with the next two cells to the right and the next two cells
    /// down. A run counts only when the sprite matches and the tabs share KeyIndex.
    /// </summary>
    public void TrocaRepetidos()
    {
        for (int col = Info.TotalColunas - 1; col >= 0; col--)
        {
            for (int row = Info.TotalLinhas - 1; row >= 0; row--)
            {
                if (Tabs[col, row].Visible && !Tabs[col, row].Emptyatstart && Tabs[col, row].TemToken())
                {
                    bool trocou;

                    // Repeats for the same cell until neither direction still forms a run, because
                    // the replacement type from TrocaTipo can match again.
                    do
                    {
                        trocou = false;

                        // Example: if (3,4), (4,4) and (5,4) share a sprite and KeyIndex, one of
                        // them is retyped. The null checks come first so the spriteId comparisons
                        // never touch an empty cell.
                        if (BoardTokenInColunaLinha(col + 1, row) != null && BoardTokenInColunaLinha(col + 2, row) != null && BoardTokenInColunaLinha(col + 1, row).spriteId == Tabs[col, row].Token.spriteId && BoardTokenInColunaLinha(col + 2, row).spriteId == Tabs[col, row].Token.spriteId && Tabs[col + 1, row].KeyIndex == Tabs[col, row].KeyIndex && Tabs[col + 2, row].KeyIndex == Tabs[col, row].KeyIndex)
                        {
                            // A plain Token changes its right-hand neighbour. Any other type, such
                            // as a special token, keeps its own identity, so this cell's token is
                            // changed instead.
                            if (Tabs[col, row].Token.Info.TipoToken == TipoToken.Token)
                            {
                                Tabs[col + 1, row].Token.TrocaTipo(string.Empty);
                            }
                            else
                            {
                                Tabs[col, row].Token.TrocaTipo(string.Empty);
                            }

                            trocou = true;
                        }

                        if (BoardTokenInColunaLinha(col, row + 1) != null && BoardTokenInColunaLinha(col, row + 2) != null && BoardTokenInColunaLinha(col, row + 1).spriteId == Tabs[col, row].Token.spriteId && BoardTokenInColunaLinha(col, row + 2).spriteId == Tabs[col, row].Token.spriteId && Tabs[col, row + 1].KeyIndex == Tabs[col, row].KeyIndex && Tabs[col, row + 2].KeyIndex == Tabs[col, row].KeyIndex)
                        {
                            if (Tabs[col, row].Token.Info.TipoToken == TipoToken.Token)
                            {
                                Tabs[col, row + 1].Token.TrocaTipo(string.Empty);
                            }
                            else
                            {
                                Tabs[col, row].Token.TrocaTipo(string.Empty);
                            }

                            trocou = true;
                        }
                    }
                    while (trocou);
                }
            }
        }
    }

    /// <summary>
    /// Cells off the board count as empty, so edges of the grid are treated like hidden tabs when
    /// choosing borders.
    /// </summary>
    bool EmptyTab(int Acol, int Arow)
    {
        if (Acol > Info.TotalColunas - 1 || Arow > Info.TotalLinhas - 1 || Acol < 0 || Arow < 0)
        {
            return true;
        }

        return !Tabs[Acol, Arow].Visible;
    }

    /// <summary>
    /// Cells off the board never carry a border. Otherwise a match on Border1, Border2 or the tab's
    /// current sprite name counts.
    /// </summary>
    bool TemEstaBorda(string ABorda, int Acol, int Arow)
    {
        if (Acol > Info.TotalColunas - 1 || Arow > Info.TotalLinhas - 1 || Acol < 0 || Arow < 0) return false;
        return (Tabs[Acol, Arow].Border1 == ABorda || Tabs[Acol, Arow].TabSprite.CurrentSprite.name == ABorda || Tabs[Acol, Arow].Border2 == ABorda);
    }

    /// <summary>
    /// Three passes. The first resets every tab's decoration. The second picks edge borders for
    /// each hidden tab from its four neighbours. The third sets corner flags from the borders
    /// chosen in the second pass. The third pass must follow the second for the whole grid, because
    /// it reads neighbours' results.
    /// </summary>
    public void CreateBorders()
    {
        for (int col = 0; col <= Info.TotalColunas - 1; col++)
        {
            for (int row = 0; row <= Info.TotalLinhas - 1; row++)
            {
                Tabs[col, row].Border1 = string.Empty;
                Tabs[col, row].Border2 = string.Empty;
                Tabs[col, row].Quina1 = false;
                Tabs[col, row].Quina2 = false;
                Tabs[col, row].Quina3 = false;
                Tabs[col, row].Quina4 = false;
                Tabs[col, row].border1Sprite.gameObject.SetActive(false);
                Tabs[col, row].border2Sprite.gameObject.SetActive(false);

                // In editor mode hidden tabs show a grid sprite so they can still be seen and
                // edited; in every other case a tab uses the plain "tab" sprite.
                if (EditorMode && !Tabs[col, row].Visible)
                {
                    Tabs[col, row].TabSprite.SetSprite("tab_grid");
                }
                else
                {
                    Tabs[col, row].TabSprite.SetSprite("tab");
                }

                // Counter-rotates the second border sprite by the tab's own Z angle.
                Tabs[col, row].border2Sprite.transform.localEulerAngles =
                    new Vector3(
                        Tabs[col, row].transform.localEulerAngles.x,
                        Tabs[col, row].transform.localEulerAngles.y,
                        360.0f - Tabs[col, row].transform.localEulerAngles.z);
            }
        }

        // Only hidden tabs receive borders. The tests are not exclusive: a later match overwrites
        // Border1, so patterns with more visible neighbours, placed further down, take priority.
        for (int col = 0; col <= Info.TotalColunas - 1; col++)
        {
            for (int row = 0; row <= Info.TotalLinhas - 1; row++)
            {
                if (Tabs[col, row] && EmptyTab(col, row))
                {
                    // Example: for a hidden tab whose left and lower (row+1) neighbours are
                    // visible and whose right neighbour is empty, Border1 is "b12". If the upper
                    // neighbour is also visible, the "b16" test below overwrites it.
                    if (!EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && EmptyTab(col + 1, row))
                    {
                        Tabs[col, row].Border1 = "b12";
                    }

                    if (EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col + 1, row))
                    {
                        Tabs[col, row].Border1 = "b13";
                    }

                    if (!EmptyTab(col, row - 1) && !EmptyTab(col + 1, row) && EmptyTab(col, row + 1))
                    {
                        Tabs[col, row].Border1 = "b10";
                    }

                    if (!EmptyTab(col, row - 1) && !EmptyTab(col - 1, row) && EmptyTab(col, row + 1))
                    {
                        Tabs[col, row].Border1 = "b11";
                    }

                    if (!EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col, row - 1) && EmptyTab(col + 1, row))
                    {
                        Tabs[col, row].Border1 = "b16";
                    }

                    if (!EmptyTab(col + 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col, row - 1) && EmptyTab(col - 1, row))
                    {
                        Tabs[col, row].Border1 = "b17";
                    }

                    if (!EmptyTab(col - 1, row) && !EmptyTab(col, row + 1) && !EmptyTab(col + 1, row) && EmptyTab(col, row - 1))
                    {
                        Tabs[col, row].Border1 = "b14";
                    }

                    if (!EmptyTab(col - 1, row) && !EmptyTab(col, row - 1) && !EmptyTab(col + 1, row) && EmptyTab(col, row + 1))
                    {
                        Tabs[col, row].Border1 = "b15";
                    }

                    // All four neighbours visible gives "b9", overriding every earlier pick.
                    if (!EmptyTab(col - 1, row) && !EmptyTab(col + 1, row) && !EmptyTab(col, row - 1) && !EmptyTab(col, row + 1))
                    {
                        Tabs[col, row].Border1 = "b9";
                    }

                    // This chain covers hidden tabs squeezed between two empty cells on one axis.
                    // Only the first matching case applies, and Border2 is set when the opposite
                    // side is also visible.
                    if (EmptyTab(col - 1, row) && EmptyTab(col + 1, row) && !EmptyTab(col, row - 1))
                    {
                        Tabs[col, row].Border1 = "b1";
                        if (!EmptyTab(col, row + 1))
                        {
                            Tabs[col, row].Border2 = "b2";
                        }
                    }
                    else 
                    if (EmptyTab(col - 1, row) && EmptyTab(col + 1, row) && !EmptyTab(col, row + 1))
                    {
                        Tabs[col, row].Border1 = "b2";
                        if (!EmptyTab(col, row - 1))
                        {
                            Tabs[col, row].Border2 = "b1";
                        }
                    }
                    else 
                    if (EmptyTab(col, row - 1) && EmptyTab(col, row + 1) && !EmptyTab(col - 1, row))
                    {
                        Tabs[col, row].Border1 = "b4";
                        if (!EmptyTab(col + 1, row))
                        {
                            Tabs[col, row].Border2 = "b3";
                        }
                    }
                    else 
                    if (EmptyTab(col, row - 1) && EmptyTab(col, row + 1) && !EmptyTab(col + 1, row))
                    {
                        Tabs[col, row].Border1 = "b3";
                        if (!EmptyTab(col - 1, row))
                        {
                            Tabs[col, row].Border2 = "b4";
                        }
                    }
                }
            }
        }

        // Corner flags are set only on hidden tabs, and each needs two neighbours carrying a
        // compatible border. Cells off the board never match, through TemEstaBorda.
        for (int col = 0; col <= Info.TotalColunas - 1; col++)
        {
            for (int row = 0; row <= Info.TotalLinhas - 1; row++)
            {
                if (!Tabs[col, row].Visible)
                {
                    // Quina1 needs a suitable border on the tab below (row+1) and another on the
                    // tab to the right.
                    if (TemEstaBorda("b3", col, row + 1) || TemEstaBorda("b13", col, row + 1) || TemEstaBorda("b14", col, row + 1) || TemEstaBorda("b17", col, row + 1))
                    {
                        if (TemEstaBorda("b2", col + 1, row) || TemEstaBorda("b13", col + 1, row) || TemEstaBorda("b17", col + 1, row))
                        {
                            Tabs[col, row].Quina1 = true;
                        }
                    }

                    if (TemEstaBorda("b4", col, row + 1) || TemEstaBorda("b12", col, row + 1) || TemEstaBorda("b14", col, row + 1) || TemEstaBorda("b17", col, row + 1))
                    {
                        if (TemEstaBorda("b2", col - 1, row) || TemEstaBorda("b12", col - 1, row) || TemEstaBorda("b16", col - 1, row))
                        {
                            Tabs[col, row].Quina4 = true;
                        }
                    }

                    if (TemEstaBorda("b1", col - 1, row) || TemEstaBorda("b11", col - 1, row) || TemEstaBorda("b16", col - 1, row))
                    {
                        if (TemEstaBorda("b4", col, row - 1) || TemEstaBorda("b11", col, row - 1) || TemEstaBorda("b15", col, row - 1))
                        {
                            Tabs[col, row].Quina3 = true;
                        }
                    }

                    if (TemEstaBorda("b1", col + 1, row) || TemEstaBorda("b10", col + 1, row) || TemEstaBorda("b17", col + 1, row))
                    {
                        if (TemEstaBorda("b3", col, row - 1) || TemEstaBorda("b10", col, row - 1) || TemEstaBorda("b15", col, row - 1))
                        {
                            Tabs[col, row].Quina2 = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks spawn tabs. In each column, the first visible tab from the top gets one unless it is
    /// NoSpawn. So does any visible tab whose three cells above (diagonal left, straight up,
    /// diagonal right) are all hidden or off the board, even if it is NoSpawn.
    /// </summary>
    void CreateSpawn()
    {
        bool primeiroSpawn = false;

        // Column 0 and row 0 are left out of both the reset and the marking, so their Spawn flags
        // are never touched here.
        for (int col = 1; col <= Info.TotalColunas - 1; col++)
        {
            for (int row = 1; row <= Info.TotalLinhas - 1; row++)
            {
                Tabs[col, row].Spawn = false;
            }
        }

        for (int col = 1; col <= Info.TotalColunas - 1; col++)
        {
            primeiroSpawn = false;

            for (int row = 1; row <= Info.TotalLinhas - 1; row++)
            {
                BoardTab aux = Tabs[col, row];

                // The flag is set even when NoSpawn blocks the spawn, so a NoSpawn tab still
                // counts as the column's first visible tab.
                if (!primeiroSpawn && aux.Visible)
                {
                    if (!aux.NoSpawn) aux.Spawn = true;
                    primeiroSpawn = true;
                }

                if (aux.Visible && BoardTabinColunaLinha(col - 1, row - 1, true) == null &&
                    BoardTabinColunaLinha(col, row - 1, true) == null && BoardTabinColunaLinha(col + 1, row - 1, true) == null)
                {
                    aux.Spawn = true;
                    primeiroSpawn = true;
                }
            }
        }
    }

    /// <summary>
    /// True only for an on-board, visible tab holding something whose token can fall, both by its
    /// runtime state and by its Info.PodeCair setting.
    /// </summary>
    bool TemObjetoPodeCair(int AColuna, int ALinha)
    {
        bool result = false;

        // Only upper bounds are checked. Any exception, such as a negative index, is caught, logs
        // the coordinates and leaves the result false.
        try
        {
            if (AColuna <= Info.TotalColunas - 1 && ALinha <= Info.TotalLinhas - 1 && Tabs[AColuna, ALinha] != null)
            {
                BoardTab aux = Tabs[AColuna, ALinha];

                result = aux.Visible;
                result = result && aux.TemAlgo();
                result = result && aux.Token.PodeCair();
                result = result && aux.Token.Info.PodeCair;
            }
        }
        catch { Debug.Log(AColuna + " - " + ALinha); }

        return result;
    }

    /// <summary>
    /// Two phases each FixedUpdate. First, seeds that have stood still for over half a second slide
    /// sideways along their row. Then tokens fall repeatedly, one step per move, until a whole
    /// sweep moves nothing.
    /// </summary>
    private void VerificaQuedas()
    {
        int l, c;

        //VerificaPlantas
        for (l = 0; l < Info.TotalLinhas - 1; l++)
        {
            for (c = Info.TotalColunas - 1; c > 0; c--)
            {
                // A seed moves only after TempoParado passes 0.5 seconds, so one that has just
                // landed is not pushed again at once.
                if (Tabs[c, l].Token && Tabs[c, l].Token.Info.TipoToken == TipoToken.Seed && Tabs[c, l].Token.TempoParado > .5f)
                {
                    int posVal = -1;

                    // Scans right for the farthest cell in the unbroken run that can receive it.
                    // Example: seed at column 3, columns 4 and 5 accept, column 6 does not, so
                    // posVal is 5.
                    for (int cd = c + 1; cd <= Info.TotalColunas - 1; cd++)
                    {
                        if (Tabs[cd, l].PodeCairAqui())
                        {
                            posVal = cd;
                        }
                        else
                        {
                            break;
                        }
                    }

                    // The left side is tried only when nothing on the right accepts.
                    if (posVal == -1)
                    {
                        for (int cd = c - 1; cd >= 0; cd--)
                        {
                            if (Tabs[cd, l].PodeCairAqui())
                            {
                                posVal = cd;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    // Blocks falls for half a second on every tab from the seed to its target,
                    // both ends included, so nothing drops into the path while the seed travels.
                    if (posVal != -1)
                    {
                        if (posVal > c)
                        {
                            for (int ig = posVal; ig >= c; ig--)
                            {
                                Tabs[ig, l].FallBlockedTickCount = 0.5f;
                            }
                        }
                        else
                        {
                            for (int ig = posVal; ig <= c; ig++)
                            {
                                Tabs[ig, l].FallBlockedTickCount = 0.5f;
                            }
                        }

                        DerrubaObjeto(Tabs[c, l].Token, posVal, l);
                    }
                }
            }
        }

        //VerificaCaidas
        bool SpawnOuCaiu = true;

        // Each move restarts the sweep because a move can free the cell above it. The loop ends on
        // the first sweep that moves nothing.
        while (SpawnOuCaiu)
        {
            SpawnOuCaiu = false;

            // Rows stop two short of the last, and columns run from the right edge down to 1.
            for (l = 0; l < Info.TotalLinhas - 2; l++)
            {
                for (c = Info.TotalColunas - 1; c > 0; c--)
                {
                    if (TemObjetoPodeCair(c, l))
                    {
                        // Diagonal slides are tried before the straight drop, but only into tabs
                        // that accept lateral sliding and only for a token resting at its attached
                        // position. A successful slide breaks out of the column loop for this row.
                        if (Tabs[c - 1, l + 1].PodeCairAqui() && Tabs[c - 1, l + 1].PodeReceberEscorrendoLaterais())
                        {
                            if (!Tabs[c, l].Token || Tabs[c, l].Token.NaPosicaoAnexado())
                            {
                                DerrubaObjeto(Tabs[c, l].Token, c - 1, l + 1);
                                SpawnOuCaiu = true;
                                break;
                            }
                        }

                        if (Tabs[c + 1, l + 1].PodeCairAqui() && Tabs[c + 1, l + 1].PodeReceberEscorrendoLaterais())
                        {
                            if (!Tabs[c, l].Token || Tabs[c, l].Token.NaPosicaoAnexado())
                            {
                                DerrubaObjeto(Tabs[c, l].Token, c + 1, l + 1);
                                SpawnOuCaiu = true;
                                break;
                            }
                        }

                        // Runs exactly once, for the row just below. The drop happens if that tab
                        // can receive the token. Its visibility test only decides whether to break
                        // early.
                        for (int ld = l + 1; ld <= l + 1; ld++)
                        {
                            if (Tabs[c, ld].PodeCairAqui())
                            {
                                DerrubaObjeto(Tabs[c, l].Token, c, l + 1);
                                SpawnOuCaiu = true;
                                break;
                            }

                            if (Tabs[c, ld].Visible && !Tabs[c, ld].TemObjectoPodePular())
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A null token is ignored. Every real fall locks rotation for one second, so the grid cannot
    /// be turned while tokens are moving.
    /// </summary>
    void DerrubaObjeto(Token AToken, int Col, int Row)
    {
        if (AToken != null)
        {
            AToken.Derruba(Col, Row);
            TimeBloqueiaRotacao = 1;
        }
    }

    /// <summary>
    /// Uses the same rule as TemObjetoPodeCair.
    /// </summary>
    bool TemObjetoPodeEscorrerLaterais(int AColuna, int ALinha)
    {
        return TemObjetoPodeCair(AColuna, ALinha);
    }

    /// <summary>
    /// Ignored while a turn is animating or the fall lock is active. A left turn lowers the target
    /// angle by 90 and is committed with a single remap.
    /// </summary>
    internal void RotateLeft()
    {
        if (!PodeRotacionar()) return;
        SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
        desiredRotation = new Vector3(currentRotation.x, currentRotation.y, currentRotation.z - 90);
        Rotating = RotatingStatus.RotateLeft;
    }

    /// <summary>
    /// A right turn raises the target angle by 90, and ControlRotation commits it with three
    /// remaps.
    /// </summary>
    internal void RotateRight()
    {
        if (!PodeRotacionar()) return;
        SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));
        desiredRotation = new Vector3(currentRotation.x, currentRotation.y, currentRotation.z + 90);
        Rotating = RotatingStatus.RotateRight;
    }

    /// <summary>
    /// Both conditions must hold: no turn in progress (target equals current) and no fall in the
    /// last second.
    /// </summary>
    public bool PodeRotacionar()
    {
        return Mathf.Approximately(desiredRotation.z, currentRotation.z) && TimeBloqueiaRotacao <= 0;
    }

    /// <summary>
    /// The finish phase counts as playing, so falls and hints keep running while the last bombs go
    /// off.
    /// </summary>
    public bool isPlaying()
    {
        return Status == BoardStatus.bsPlaying || Status == BoardStatus.bsCompletedWaitFinish;
    }

    /// <summary>
    /// Gathers every token that can fall, then swaps random distinct pairs, removing each pair from
    /// the pool. With an odd count, one token stays where it is.
    /// </summary>
    public void Shuffle() {
        Statistics.Shuffle++;
        List<Token> Used = new List<Token>();

        for (int col = Info.TotalColunas - 1; col >= 0; col--) {
            for (int row = Info.TotalLinhas - 1; row >= 0; row--) {
                if (Tabs[col, row].TemAlgo() && Tabs[col, row].Token.PodeCair()) {
                    Used.Add(Tabs[col, row].Token);
                }
            }
        }

        // When both picks land on the same token, the draw simply repeats. The loop ends once
        // fewer than two tokens remain.
        while (Used.Count > 1) {
            Token Token1 = Used[UnityEngine.Random.Range(0, Used.Count)];
            Token Token2 = Used[UnityEngine.Random.Range(0, Used.Count)];

            if (Token1 != Token2) {
                Used.Remove(Token1);
                Used.Remove(Token2);
                Token1.FazShuffleCom(Token2);
            }
        }

        SoundManager.PlaySFX("sfx-shuffle-used");
    }

    /// <summary>
    /// Looks for any available move and, unless OnlyCheck is set, shows it to the player. It
    /// returns true at the first move found, in Token.TokenList order.
    /// </summary>
    public bool ShowHint(bool OnlyCheck = false) {
        switch (MatchMode)
        {
            case MatchMode.mmSwap:

                // Swap mode: for each focusable token and each direction, the neighbour must be
                // free to move. The token, imagined in the neighbour's cell, must then match two
                // nearby tokens.
                foreach (Token tk in Token.TokenList)
                {
                    if (!tk.PodeFocar(true)) continue;

                    //right

                    if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha)))
                    {
                        // Right, along the row: after a swap the token sits at column+1, so
                        // columns +2 and +3 complete a horizontal three.
                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 2, tk.AnexadoEm.Linha), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 3, tk.AnexadoEm.Linha)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tk.transform.position);
                            return true;
                        }

                        // Right, vertical: the cell the token moves into plus the two tokens below
                        // it.
                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 2)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tk.transform.position);
                            return true;
                        }

                        // Right, vertical: the moved token sits between the tokens above and below
                        // that cell.
                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Right, tk.transform.position);
                            return true;
                        }
                    }

                    //left

                    if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha)))
                    {
                        // Left mirrors right: columns -2 and -3 in the row, then the vertical
                        // checks in column -1.
                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 2, tk.AnexadoEm.Linha), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 3, tk.AnexadoEm.Linha)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tk.transform.position);
                            return true;
                        }

                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 2)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tk.transform.position);
                            return true;
                        }

                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Left, tk.transform.position);
                            return true;
                        }
                    }

                    //up

                    if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha - 1)))
                    {
                        // Up: the token moves to row-1, and the three checks look for a horizontal
                        // three in that row, with the token at either end or in the middle.
                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 2, tk.AnexadoEm.Linha - 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tk.transform.position);
                            return true;
                        }

                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha - 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tk.transform.position);
                            return true;
                        }
                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha - 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 2, tk.AnexadoEm.Linha - 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Up, tk.transform.position);
                            return true;
                        }
                    }

                    //down

                    if (TemAlgoLivraParaMover(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna, tk.AnexadoEm.Linha + 1)))
                    {
                        // Down mirrors up along row+1.
                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 2, tk.AnexadoEm.Linha + 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tk.transform.position);
                            return true;
                        }

                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna + 1, tk.AnexadoEm.Linha + 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tk.transform.position);
                            return true;
                        }

                        if (tk.CombinaCom(BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 1, tk.AnexadoEm.Linha + 1), BoardTokenInColunaLinha(tk.AnexadoEm.Coluna - 2, tk.AnexadoEm.Linha + 1)))
                        {
                            if (!OnlyCheck) LevelInterface.instance.HintArrow.Show(HintArrowDirection.Down, tk.transform.position);
                            return true;
                        }
                    }
                }
                break;

            // Pop and chain modes: each token probes its neighbour group through
            // SelecionaVizinhos, which fills TokensSelecionados. A group of three or more counts
            // as a move.
            case MatchMode.mmPop:
            case MatchMode.mmChain:
                // guarda os tokens que estão selecionados
                List<Token> oldList = new List<Token>();
                oldList.AddRange(TokensSelecionados);

                // simula a seleção dos vizinhos de cada token para ver se existem três ou mais
                foreach (Token tk in Token.TokenList)
                {
                    // Cleared before every probe, so each count reflects only one token's group.
                    TokensSelecionados.Clear();
                    tk.SelecionaVizinhos();
                    if (TokensSelecionados.Count >= 3)
                    {
                        if (!OnlyCheck)
                        {
                            // Highlights the tabs of the group that was found, unless only
                            // checking.
                            foreach (Token t in TokensSelecionados)
                            {
                                t.AnexadoEm.GlowAndTreme();
                            }
                        }

                        // The player's selection is restored on both exit paths, so probing leaves
                        // no visible change in the selection.
                        TokensSelecionados.Clear();
                        TokensSelecionados.AddRange(oldList);
                        return true;
                    }
                }

                // restaura a seleção anterior
                TokensSelecionados.Clear();
                TokensSelecionados.AddRange(oldList);
                break;

            // Any match mode other than swap, pop or chain throws.
            default:
                throw new ArgumentOutOfRangeException();
        }

        return false;
    }

    /// <summary>
    /// A neighbour can be swapped only when it exists, its Info allows falling and it is not held
    /// by a PresoPattern.
    /// </summary>
    private bool TemAlgoLivraParaMover(Token boardTokenInColunaLinha) {
        return boardTokenInColunaLinha && boardTokenInColunaLinha.Info.PodeCair && boardTokenInColunaLinha.PresoPattern == string.Empty;
    }

    /// <summary>
    /// Enables the board camera and fades in every tab that is visible or carries a border or
    /// corner. The delay grows with distance from (1,7): a tab at (4,3) is 5 cells away and starts
    /// 0.5 later.
    /// </summary>
    public void FadeIn() {
        BoardCamera.enabled = true;

        foreach (var tab in Tabs) {
            if (tab.Visible || tab.Border1 != string.Empty || tab.Border2 != string.Empty || tab.Quina1 || tab.Quina2 || tab.Quina3 || tab.Quina4) {
                tab.FadeIn(Vector2.Distance(new Vector2(tab.Coluna, tab.Linha), new Vector2(1, 7)) / 10);
            }
        }
    }

    /// <summary>
    /// Sets Status to bsNotCompleted, which stops the play logic. The fade delay is measured from
    /// (TotalColunas,7), so the wave starts at the opposite side from FadeIn.
    /// </summary>
    public void FadeOut() {
        Status = BoardStatus.bsNotCompleted;

        foreach (var tab in Tabs) {
            if (tab.Visible || tab.Border1 != string.Empty || tab.Border2 != string.Empty || tab.Quina1 || tab.Quina2 || tab.Quina3 || tab.Quina4) {
                tab.FadeOut(Vector2.Distance(new Vector2(tab.Coluna, tab.Linha), new Vector2(Info.TotalColunas, 7)) / 10);
            }
        }
    }

    /// <summary>
    /// Begins play. In swap mode, runs from the initial fill are broken up first; two full passes
    /// also catch runs created by replacements made in the first pass.
    /// </summary>
    public void StartGame() {
        Status = BoardStatus.bsPlaying;
        SoundManager.PlaySFX(SoundManager.Load("sfx-frame-show"));

        if (MatchMode == MatchMode.mmSwap) {
            TrocaRepetidos();
            TrocaRepetidos();
        }

        LevelInterface.instance.Show();
    }

    /// <summary>
    /// Spawn tabs are marked first, then the empty visible tabs are filled.
    /// </summary>
    public void StartBoard() {
        CreateSpawn();
        FillWithTokens();
    }

    /// <summary>
    /// Jumps straight to the finish phase, so Update detonates any remaining powered bombs and then
    /// completes the level.
    /// </summary>
    public void Skip() {
        Status = BoardStatus.bsCompletedWaitFinish;
    }

    /// <summary>
    /// Tokens can be focused only while playing and after any fade has finished.
    /// </summary>
    public bool PodeFocar() {
        return isPlaying() && FadingTickCount <= 0;
    }
}

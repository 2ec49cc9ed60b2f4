// The host's session: options, the frame loop and the typed commands that stand in for mouse and keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using EngineHost;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Sets up the engine from command-line options, loads a start scene and then drives the game
    /// with typed text commands in place of mouse and keys. Run splits a line and dispatches it to
    /// Command. It turns host errors and bad arguments into output, and returns all text said since
    /// the last call. Pointer commands go through Press, Release and Drag. Each of these runs
    /// engine frames with a callback that sends Unity mouse messages and tk2d simulated events,
    /// while the over field keeps the hovered object between commands. Once Ended is set, no frame
    /// runs again.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Text collected by Say and handed back, then cleared, by Output.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();
        /// <summary>
        /// Once set by Quit, Frames runs no more frames and Run only returns pending output.
        /// </summary>
        public bool Ended;

        public Session(params string[] args)
        {
            // Without options the host starts at splash, storing data in a game-data folder under
            // the temp path, with seed 0.
            string scene = "splash", data = Path.Combine(Path.GetTempPath(), "game-data"), logServer = null;
            bool mobile = false, debug = false;
            int seed = 0;
            // Options that take a value read the next argument with ++i. An unknown option is only
            // written to the output, which the first Output call returns.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--scene": scene = args[++i]; break;
                    case "--data": data = args[++i]; break;
                    case "--debug": debug = true; break;
                    case "--seed": seed = int.Parse(args[++i]); break;
                    case "--mobile": mobile = true; break;
                    case "--log-server": logServer = args[++i]; break;
                    default: Say("unknown option " + args[i]); break;
                }
            }
            // The engine is reset before any setting. Scenes are registered before the first
            // LoadScene, which needs the builders.
            Engine.Reset();
            Directory.CreateDirectory(data);
            Application.persistentDataPath = data;
            Engine.LogFile = Path.Combine(data, "Player.log");
            Debug.isDebugBuild = debug;
            UnityEngine.Random.seed = seed;
            if (mobile) Application.platform = RuntimePlatform.Android;
            Scenes.Register();
            if (logServer != null) LogServer.Start(logServer);
            Engine.LoadScene(scene);
            // One frame runs so the start scene has had a frame before the first command.
            Frames(1);
        }

        void Say(string line) { output.AppendLine(line); }

        /// <summary>
        /// Each call returns only the text said since the previous call.
        /// </summary>
        public string Output()
        {
            var s = output.ToString();
            output.Clear();
            return s;
        }

        void Frames(int n)
        {
            // Stops early once the game has ended, so a quit in the middle of a wait drops the
            // remaining frames.
            for (int i = 0; i < n && !Ended; i++)
            {
                Engine.Frame();
                // A quit asked for by the game ends the session through Quit and is reported.
                if (Engine.QuitRequested) { Quit(); Say("(the game has quit)"); }
            }
        }

        /// <summary>The game ends; the engine first sends OnApplicationPause(true), as when an app leaves the foreground.</summary>
        public void Quit()
        {
            // Quitting twice pauses only once.
            if (Ended) return;
            Engine.Pause();
            Ended = true;
        }

        public string Run(string line)
        {
            // Words are split on spaces, so a run of spaces counts as one.
            var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // A blank line, or any line after the end, runs nothing and just returns pending
            // output.
            if (words.Length == 0 || Ended) return Output();
            // Only the verb is lower-cased; object names keep their case, since Find compares them
            // exactly.
            try { Command(words[0].ToLowerInvariant(), words.Skip(1).ToArray()); }
            catch (HostError e) { Say(e.Message); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Say("missing or wrong arguments for " + words[0]); }
            return Output();
        }

        class HostError : Exception { public HostError(string m) : base(m) { } }

        void Command(string verb, string[] a)
        {
            switch (verb)
            {
                case "look": Look(); break;
                case "click":
                    // With no name, the pointer presses and releases over nothing.
                    if (a.Length == 0) { Press(null); Release(null, null); }
                    else { var go = Clickable(a[0]); Press(go); Release(go, go); }
                    break;
                case "drag": Drag(Clickable(a[0]), Clickable(a[1])); break;
                case "tab":
                    // tab C R clicks the board tab at those indexes; with no board, or no tab
                    // there, the command fails.
                    var tab = Board.board == null ? null : Board.board.Tabs[int.Parse(a[0]), int.Parse(a[1])];
                    if (tab == null) throw new HostError("no tab at " + a[0] + "," + a[1]);
                    Press(tab.gameObject); Release(tab.gameObject, tab.gameObject);
                    break;
                case "swap": Swap(int.Parse(a[0]), int.Parse(a[1]), a[2]); break;
                case "drop": Drop(int.Parse(a[0]), int.Parse(a[1]), int.Parse(a[2])); break;
                case "type":
                    var input = Find(a[0]).GetComponent<tk2dUITextInput>();
                    if (input == null) throw new HostError(a[0] + " is not a text input");
                    // The remaining words are joined with single spaces and typed, then one frame
                    // runs.
                    input.SimulateType(string.Join(" ", a.Skip(1)));
                    Frames(1);
                    break;
                case "slide":
                    var bar = Find(a[0]).GetComponent<tk2dUIScrollbar>();
                    if (bar == null) throw new HostError(a[0] + " is not a slider");
                    // The value is parsed with the invariant culture, so the decimal mark is
                    // always '.'.
                    bar.Value = float.Parse(a[1], CultureInfo.InvariantCulture);
                    Frames(1);
                    break;
                case "key":
                    // A key press lasts one frame down and one frame up.
                    UnityEngine.Input.SetKey(a[0], true); Frames(1);
                    UnityEngine.Input.SetKey(a[0], false); Frames(1);
                    break;
                // hold runs no frame; the key stays down until release, which runs one.
                case "hold": UnityEngine.Input.SetKey(a[0], true); break;
                case "release": UnityEngine.Input.SetKey(a[0], false); Frames(1); break;
                case "wait":
                    // Seconds become frames: with a Time.Step of 0.02, wait 1.5 runs 75 frames.
                    Frames((int)Math.Round(float.Parse(a[0], CultureInfo.InvariantCulture) / Time.Step));
                    break;
                case "quit": Quit(); break;
                default: throw new HostError("unknown command " + verb + " (look, click, drag, tab, swap, drop, type, slide, key, hold, release, wait, quit)");
            }
        }

        // ---------- pointer ----------
        static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

        static GameObject Find(string name)
        {
            // Only active, named objects are searched.
            var active = Engine.Objects.Where(o => o.activeInHierarchy && o.name != null).ToList();
            // A name matches the object's own name or the end of its path. The leading slash lets
            // formPlayers/btOk match .../formPlayers/btOk but keeps Ok from matching btOk.
            var found = active.Where(o => o.name == name || ("/" + PathOf(o)).EndsWith("/" + name)).ToList();
            if (found.Count == 0) throw new HostError("no object " + name + " on screen");
            // Among the matches, one with an enabled collider wins; otherwise the first match is
            // used.
            return found.FirstOrDefault(o => o.collider != null && o.collider.enabled) ?? found[0];
        }

        static GameObject Clickable(string name)
        {
            var go = Find(name);
            // A click target needs an enabled collider and must be on screen; whether a dialog
            // covers it is checked later, in Press.
            if (go.collider == null || !go.collider.enabled || !OnScreen(go)) throw new HostError(name + " can't be clicked now");
            return go;
        }

        /// <summary>
        /// The object the pointer is over, kept between commands so hover exit and enter fire only
        /// when it changes.
        /// </summary>
        GameObject over;

        /// <summary>Moves the pointer onto an object (null: onto none), leaving the one it was over.</summary>
        void MoveTo(GameObject go)
        {
            // The mouse position follows the target even when the target hasn't changed.
            if (go != null) UnityEngine.Input.mousePosition = go.transform.position;
            if (go == over) return;
            if (over != null)
            {
                over.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
                var item = over.GetComponent<tk2dUIItem>();
                // The object left gets both Unity's OnMouseExit and the tk2d hover-out; the new
                // object then gets the matching enter pair.
                if (item != null) item.SimulateHoverOut();
            }
            over = go;
            if (go != null)
            {
                go.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
                var item = go.GetComponent<tk2dUIItem>();
                if (item != null) item.SimulateHoverOver();
            }
        }

        /// <summary>Runs one frame whose pointer messages the engine delivers after FixedUpdate and the triggers, before Update.</summary>
        void Frame(Action pointer)
        {
            // The pointer callback is set only for this one frame. The finally block clears it
            // even if the frame throws, so it can't run again on later frames.
            Engine.Pointer = pointer;
            try { Frames(1); }
            finally { Engine.Pointer = null; }
        }

        /// <summary>The open top dialog's Black backdrop is in front of everything outside that dialog.</summary>
        static bool Covered(GameObject go)
        {
            // The last entry in ModalDialogs is the top one; an inactive top dialog covers
            // nothing.
            var top = Utils.ModalDialogs.LastOrDefault();
            if (top == null || !top.activeInHierarchy) return false;
            // If the object itself or any ancestor is the top dialog, the object lies inside that
            // dialog and is not covered.
            for (var t = go.transform; t != null; t = t.parent)
                if (t.gameObject == top) return false;
            return true;
        }

        void Press(GameObject go)
        {
            // A covered target fails before any frame runs; pressing on nothing is always allowed.
            if (go != null && Covered(go)) throw new HostError(go.name + " is covered by " + Utils.ModalDialogs.Last().name);
            // The button is set down before the frame, so scripts reading it in that frame see it
            // pressed.
            UnityEngine.Input.SetMouse(true);
            Frame(() =>
            {
                MoveTo(go);
                if (go != null)
                {
                    go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
                    var item = go.GetComponent<tk2dUIItem>();
                    if (item != null) item.SimulateDown();
                }
            });
        }

        void Release(GameObject pressed, GameObject over)
        {
            UnityEngine.Input.SetMouse(false);
            Frame(() =>
            {
                // The second test uses Unity's bool conversion, which is false for an object
                // destroyed since the press, so no messages go to it.
                if (pressed != null && pressed)
                {
                    pressed.SendMessage("OnMouseUp", null, SendMessageOptions.DontRequireReceiver);
                    // OnMouseUpAsButton and a tk2d click happen only when the pointer is released
                    // over the object that was pressed.
                    if (pressed == over) pressed.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
                    var item = pressed.GetComponent<tk2dUIItem>();
                    if (item != null) item.SimulateUp(pressed == over);
                }
            });
        }

        /// <summary>
        /// A drag takes three frames: a press on a; a frame that sends OnMouseDrag to a and moves
        /// the pointer to b; then the release of a over b. Since a and b differ, a gets no button
        /// click.
        /// </summary>
        void Drag(GameObject a, GameObject b)
        {
            Press(a);
            Frame(() =>
            {
                a.SendMessage("OnMouseDrag", null, SendMessageOptions.DontRequireReceiver);
                MoveTo(b);
            });
            Release(a, b);
        }

        // ---------- the screen ----------
        void Look()
        {
            // The header names the loaded scene and flags one the host can't build.
            Say("== scene " + Application.loadedLevelName + (Engine.MissingScene != null ? " (this host has no builder for this scene yet)" : "") + " ==");
            // Dialogs are listed top first.
            var dialogs = Utils.ModalDialogs.Where(d => d != null).Reverse().Select(d => d.name).ToList();
            if (dialogs.Count > 0) Say("dialogs: " + string.Join(", ", dialogs));
            var texts = new List<string>();
            foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy && Visible(o) && OnScreen(o)))
            {
                foreach (var t in go.GetComponents<TMPro.TextMeshPro>())
                    if (t.enabled && t.color.a > 0.01f && !string.IsNullOrEmpty(t.text))
                        texts.Add(t.text.Length > t.maxVisibleCharacters ? t.text.Substring(0, Math.Max(0, t.maxVisibleCharacters)) : t.text);
                foreach (var t in go.GetComponents<tk2dTextMesh>())
                    if (t.color.a > 0.01f && !string.IsNullOrEmpty(t.text)) texts.Add(t.text);
                // Text inputs are always listed, in brackets, even when empty.
                foreach (var t in go.GetComponents<tk2dUITextInput>()) texts.Add(go.name + ": [" + t.Text + "]");
            }
            // Texts are joined with | and their line breaks turned into spaces.
            if (texts.Count > 0) Say("texts: " + string.Join(" | ", texts.Select(t => t.Replace("\n", " "))));
            // Board tabs and tokens are left out here; the board lines come from BoardView.Look.
            var clickable = Engine.Objects.Where(o => o.activeInHierarchy && o.collider != null && o.collider.enabled && OnScreen(o) && !Covered(o) && o.GetComponent<BoardTab>() == null && o.GetComponent<Token>() == null).ToList();
            // A name shared by several clickable objects is shown as Parent/name, which Find
            // accepts as a path ending. For example, two btOk buttons under different dialogs show
            // as dialog/btOk.
            var names = clickable.Select(o => clickable.Count(c => c.name == o.name) > 1 && o.transform.parent != null ? o.transform.parent.name + "/" + o.name : o.name).Distinct();
            Say("clickable: " + string.Join(" ", names));
            BoardView.Look(Say);
        }

        static bool Visible(GameObject go)
        {
            // An object with no renderer counts as visible.
            var r = go.renderer;
            return r == null || r.enabled;
        }

        /// <summary>Inside the 1920x1080 screen (with a margin) and not scaled to nothing.</summary>
        static bool OnScreen(GameObject go)
        {
            // A zero x or y scale on the object or on any ancestor hides it.
            for (var t = go.transform; t != null; t = t.parent)
                if (t.localScale.x == 0 || t.localScale.y == 0) return false;
            var p = go.transform.position;
            // The bounds leave a margin around a 1920x1080 screen centred at 0: |x| up to 1000
            // against 960, and |y| up to 700 against 540.
            return Math.Abs(p.x) <= 1000 && Math.Abs(p.y) <= 700;
        }

        // ---------- board shortcuts ----------
        void Swap(int c, int r, string dir)
        {
            // Directions map to column and row steps, with up as row - 1. For example, swap 2 3
            // down drags the token at 2,3 onto the one at 2,4.
            int dc = dir == "left" ? -1 : dir == "right" ? 1 : 0, dr = dir == "up" ? -1 : dir == "down" ? 1 : 0;
            if (dc == 0 && dr == 0) throw new HostError("swap C R left|right|up|down");
            Drag(BoardView.TokenAt(c, r) ?? throw new HostError("no token at " + c + "," + r),
                 BoardView.TokenAt(c + dc, r + dr) ?? throw new HostError("no token at " + (c + dc) + "," + (r + dr)));
        }

        void Drop(int bar, int c, int r)
        {
            // Drags the icon of power bar number bar onto the token at C,R, failing if either is
            // missing.
            var icon = BoardView.PowerIcon(bar) ?? throw new HostError("no power bar " + bar);
            Drag(icon, BoardView.TokenAt(c, r) ?? throw new HostError("no token at " + c + "," + r));
        }
    }
}

// The board part of the host's screen: the grid, the limits, the objectives and the power bars.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Renders the running level's board and game state as text lines, and finds token and power
    /// bar objects by position or number.
    /// </summary>
    public static class BoardView
    {
        /// <summary>
        /// Maps a token's spriteId to the one-character colour symbol that starts its cell code.
        /// The legend maps the symbol back to the sprite id, and a spriteId not listed here shows
        /// as "?".
        /// </summary>
        static readonly Dictionary<string, string> Colours = new Dictionary<string, string>
        {
            { "token1", "1" }, { "token2", "2" }, { "token3", "3" }, { "token4", "4" }, { "token5", "5" },
            { "token15", "C" }, { "token16", "L" }, { "token17", "P" }, { "token18", "H" }
        };

        /// <summary>
        /// Maps each token kind to its cell code. One-character entries follow the colour symbol,
        /// and Token's " " disappears once trimmed. Two-letter entries stand alone with no colour,
        /// as in "Rk".
        /// </summary>
        static readonly Dictionary<TipoToken, string> Kinds = new Dictionary<TipoToken, string>
        {
            { TipoToken.Token, " " }, { TipoToken.Bomb, "b" }, { TipoToken.SuperBomb, "s" }, { TipoToken.Joker, "j" },
            { TipoToken.Box, "Bx" }, { TipoToken.Rock, "Rk" }, { TipoToken.Earth, "Ea" }, { TipoToken.Seed, "Sd" }, { TipoToken.Butterfly, "Bf" }
        };

        /// <summary>
        /// Indexed 0 to 3 in step with the have and need arrays in Look, so entry i names power bar
        /// i + 1.
        /// </summary>
        static readonly string[] PowerNames = { "gopher", "hummingbird", "lightning", "pickaxe" };

        /// <summary>
        /// Sends the grid, its legend, the limits, the objectives, the powers and, when shown, the
        /// hint arrow to say as separate messages. Nothing is sent while the board, its tabs, Main
        /// or the player is null.
        /// </summary>
        public static void Look(Action<string> say)
        {
            var b = Board.board;
            if (b == null || b.Tabs == null || Main.main == null || Main.main.player == null) return;
            var legend = new Dictionary<string, string>();
            int cols = b.Tabs.GetLength(0), rows = b.Tabs.GetLength(1);
            // Substring(2) drops the first two characters of the status enum name, as is done for
            // the game mode below.
            var sb = new StringBuilder("board " + b.Status.ToString().Substring(2) + (b.Rotating != RotatingStatus.NoRotate ? ", rotating" : "") + " (C across, R down):\n   ");
            // Column numbers and cells are both padded to five characters so they line up. The
            // header's three leading spaces match the width of a row label such as " 7 ".
            for (int c = 0; c < cols; c++) sb.Append(c.ToString().PadRight(5));
            for (int r = 0; r < rows; r++)
            {
                sb.Append("\n" + r.ToString().PadLeft(2) + " ");
                for (int c = 0; c < cols; c++) sb.Append(Cell(b.Tabs[c, r], legend).PadRight(5));
            }
            say(string.Join("\n", sb.ToString().Split('\n').Select(l => l.TrimEnd())));
            // Only symbols that appeared in some cell are listed. Ordinal order puts "##" and ".."
            // before digits, and uppercase before lowercase.
            say("legend: " + string.Join(", ", legend.OrderBy(l => l.Key, StringComparer.Ordinal).Select(l => l.Key.Trim() + "=" + l.Value)));

            var player = Main.main.player;
            var st = b.Statistics;
            // For GameMode.gmChallenge the name loses "gm" and is lowercased to "challenge".
            string limits = "mode " + player.GameMode.ToString().Substring(2).ToLowerInvariant() + ": moves " + st.Movements + ", time " + Clock(st.TimePlaying);
            if (player.GameMode == GameMode.gmChallenge) limits += ", moves left " + (b.Info.MovementsLimit - st.Movements);
            // Time left is clamped at zero and truncated to whole seconds before formatting.
            if (player.GameMode == GameMode.gmTimed) limits += ", time left " + Clock(Mathf.Max(0, (int)(b.Info.TimeLimit - st.TimePlaying)));
            var li = LevelInterface.instance;
            // Time until the shuffle unlocks is rounded up, e.g. 30 - 27.2 = 2.8 gives "in 3 s".
            if (li != null) limits += ", shuffle " + (li.ShuffleReady() ? "ready" : "in " + Mathf.CeilToInt(li.ShuffleTimeToUnlock - li.ShuffleTime) + " s");
            say(limits);

            // An objective is done once its completed count reaches the required count; otherwise
            // the difference is shown, e.g. 10 required and 7 completed gives "3 left".
            if (LevelObjectives.instance != null)
                say("objectives: " + string.Join(", ", LevelObjectives.instance.Objectives.Where(o => o != null).Select(o =>
                    o.ObjectiveSprite.CurrentSprite.name + (o.Objective.QtdeCompleted >= o.Objective.Qtde ? " done" : " " + (o.Objective.Qtde - o.Objective.QtdeCompleted) + " left"))));

            var p = player.Powers;
            int[] have = { p.Power1, p.Power2, p.Power3, p.Power4 }, need = { p.Power1ToUnlock, p.Power2ToUnlock, p.Power3ToUnlock, p.Power4ToUnlock };
            say("powers: " + string.Join(", ", Enumerable.Range(0, 4).Select(i => (i + 1) + " " + PowerNames[i] + " " + have[i] + "/" + need[i] + (have[i] >= need[i] ? " ready" : ""))) + " | gold " + player.Gold);

            // The hint is reported only while the arrow object is active.
            if (li != null && li.HintArrow != null && li.HintArrow.gameObject.activeSelf)
                say("hint arrow: " + li.HintArrow.Direction.ToString().ToLowerInvariant() + " at " + HintTab(b, li.HintArrow));
        }

        /// <summary>
        /// Builds one tab's code and records each symbol it uses in the legend shared by every cell
        /// of one Look call, so a later cell overwrites the text of a symbol used earlier.
        /// </summary>
        static string Cell(BoardTab tab, Dictionary<string, string> legend)
        {
            if (tab == null) return "";
            // An invisible tab is blank unless it has a border or a corner, in which case it is
            // drawn as frame.
            if (!tab.Visible)
            {
                if (tab.Border1 == string.Empty && tab.Border2 == string.Empty && !tab.Quina1 && !tab.Quina2 && !tab.Quina3 && !tab.Quina4) return "";
                legend["##"] = "frame";
                return "##";
            }
            var t = tab.Token;
            string code;
            if (t == null) { code = ".."; legend[".."] = "empty"; }
            else
            {
                // A plain token reads as colour plus space, e.g. token3 gives "3 ", and a bomb on
                // token2 gives "2b".
                string kind = Kinds[t.Info.TipoToken];
                if (kind.Length == 1)
                {
                    string colour;
                    if (!Colours.TryGetValue(t.spriteId, out colour)) colour = "?";
                    legend[colour] = t.spriteId;
                    if (kind != " ") legend[kind] = t.Info.TipoToken.ToString().ToLowerInvariant();
                    code = colour + kind;
                }
                else { code = kind; legend[kind] = t.Info.TipoToken.ToString().ToLowerInvariant(); }
                // The trailing space is trimmed before a suffix, so "3 " becomes "3~".
                if (t.PresoPattern != string.Empty) { code = code.TrimEnd() + "~"; legend["~"] = t.PresoPattern; }
            }
            // One "i" per ice layer, e.g. Gelo 2 on "2b" gives "2bii".
            if (tab.Gelo > 0) { code = code.TrimEnd() + new string('i', tab.Gelo); legend["i"] = "ice layer"; }
            if (tab.TokenSpecial > 0) { code = code.TrimEnd() + "*"; legend["*"] = "special item"; }
            return code;
        }

        /// <summary>
        /// Truncates to whole seconds, e.g. 125.7 gives "2:05".
        /// </summary>
        static string Clock(float seconds)
        {
            int s = (int)seconds;
            return s / 60 + ":" + (s % 60).ToString("00");
        }

        /// <summary>
        /// A tab matches when the arrow lies within one unit of it across the arrow's direction,
        /// and between one unit behind and fifty units ahead of it along that direction. The first
        /// match in enumeration order wins; with no match the result is "?".
        /// </summary>
        static string HintTab(Board b, HintArrow arrow)
        {
            Vector3 p = arrow.transform.position;
            foreach (var tab in b.Tabs)
            {
                float dx = p.x - tab.transform.position.x, dy = p.y - tab.transform.position.y;
                bool along = arrow.Direction == HintArrowDirection.Left || arrow.Direction == HintArrowDirection.Right;
                float off = along ? dx : dy, across = along ? dy : dx;
                // The sign flip makes ahead positive for every direction. For example, a Left
                // arrow at x 100 over a tab at x 130 has dx -30 and off 30, which matches.
                if (arrow.Direction == HintArrowDirection.Left || arrow.Direction == HintArrowDirection.Down) off = -off;
                if (Mathf.Abs(across) < 1 && off > -1 && off < 51) return tab.Coluna + "," + tab.Linha;
            }
            return "?";
        }

        /// <summary>
        /// Returns null when the position is off the board, the tab is empty or the board is not
        /// built.
        /// </summary>
        public static GameObject TokenAt(int c, int r)
        {
            var b = Board.board;
            if (b == null || b.Tabs == null || c < 0 || r < 0 || c >= b.Tabs.GetLength(0) || r >= b.Tabs.GetLength(1)) return null;
            var t = b.Tabs[c, r] == null ? null : b.Tabs[c, r].Token;
            return t == null ? null : t.gameObject;
        }

        public static GameObject PowerIcon(int bar)
        {
            var li = LevelInterface.instance;
            if (li == null) return null;
            // Bars are numbered 1 to 4. Any other number, or a bar whose object is inactive in the
            // hierarchy, gives null.
            var p = bar == 1 ? li.Power1 : bar == 2 ? li.Power2 : bar == 3 ? li.Power3 : bar == 4 ? li.Power4 : null;
            return p == null || !p.gameObject.activeInHierarchy ? null : p.gameObject;
        }
    }
}

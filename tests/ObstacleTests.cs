/*
 * Checks how obstacles, special tokens and powers behave by placing them by hand on a board whose
 * refill is switched off, so each result stays on the grid to be read. Run opens the level scene,
 * turns spawning off through the static Board and paints a colour pattern with no three alike.
 * Paint and Put then set chosen tabs, addressed as column then row from 1. After a wait, the text
 * from Look is parsed by Cell, Row, Col and Count, which read fixed five-character cells below the
 * board header. Tokens still fall under gravity, so expected strings often show tokens that
 * dropped from higher rows.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Obstacles, special tokens and power-ups on plain boards with the refill off.</summary>
    public class ObstacleTests
    {
        /// <summary>Starts level N with the refill off and the field painted in a pattern with no line (odd rows 1212.., even rows 3434..).</summary>
        static GameRun Run(int level, string player = "", params string[] args)
        {
            // Extra args come before --scene level. The player text is appended raw after
            // ShowHelp, for example a Powers object.
            var g = new GameRun(GameRun.Save("'Level':" + level + ",'ShowHelp':false" + player), args.Concat(new[] { "--scene", "level" }).ToArray());
            g.Do("wait 3");
            // With spawning off, cleared cells stay empty unless tokens above fall into them.
            B(g).SpawnActive = false;
            // Level 1 boards are 7 by 7; the others used here are 8 by 8.
            int n = level == 1 ? 7 : 8;
            // For row index r and column c the code is '1' + c % 2 + r % 2 * 2. Row 1 reads 1212..
            // and row 2 reads 3434.., so no row or column holds three alike.
            Paint(g, Enumerable.Range(0, n).Select(r => string.Concat(Enumerable.Range(0, n).Select(c => (char)('1' + c % 2 + r % 2 * 2)))).ToArray());
            return g;
        }

        static dynamic B(GameRun g) { return g.Static("Board", "board"); }

        /// <summary>Gives the plain tokens of rows 1.. (from column 1) sprite tokenN through Token.TrocaTipo; . leaves one.</summary>
        static void Paint(GameRun g, params string[] rows)
        {
            // rows[r][c] sets Tabs[c + 1, r + 1]. A tab whose token fails EhToken keeps it, and an
            // empty string leaves its row alone.
            dynamic tabs = B(g).Tabs;
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c] != '.' && tabs[c + 1, r + 1].Token.EhToken())
                        tabs[c + 1, r + 1].Token.TrocaTipo("token" + rows[r][c]);
        }

        /// <summary>Puts vines, a layer of ice or a TipoToken (Token.Configura) at the tabs C1,R1, C2,R2, ...</summary>
        static void Put(GameRun g, string kind, params int[] at)
        {
            // Coordinates come in column,row pairs. Ice stacks one layer per call on the same tab.
            // Any other kind must name a TipoToken member, or Enum.Parse throws.
            for (int i = 0; i < at.Length; i += 2)
            {
                dynamic tab = B(g).Tabs[at[i], at[i + 1]];
                if (kind == "vines") tab.Token.PresoPattern = kind;
                else if (kind == "ice") tab.Gelo++;
                else tab.Token.Configura((dynamic)Enum.Parse(((object)tab.Token).GetType().Assembly.GetType("TipoToken"), kind), "");
            }
        }

        static string Cell(string screen, int c, int r)
        {
            var lines = screen.Split('\n');
            // Row r sits 2 + r lines below the "board " line, and column c spans characters 3 + 5c
            // to 7 + 5c. Padding to 8 + 5c keeps Substring in range on short lines. For c = 1 the
            // line is padded to 13 and characters 8 to 12 are read.
            return lines[Array.FindIndex(lines, l => l.StartsWith("board ")) + 2 + r].TrimEnd('\r').PadRight(8 + 5 * c).Substring(3 + 5 * c, 5).Trim();
        }

        static string Row(string screen, int r, int c0 = 1, int n = 7)
        {
            return string.Join(" ", Enumerable.Range(c0, n).Select(c => Cell(screen, c, r)));
        }

        static string Col(string screen, int c, int n = 7)
        {
            return string.Join(" ", Enumerable.Range(1, n).Select(r => Cell(screen, c, r)));
        }

        static int Count(string screen, string code)
        {
            // Scans 8 rows and 8 columns whatever the board size and counts exact cell matches
            // only, so "2" does not count "2~".
            return Enumerable.Range(1, 8).Sum(r => Row(screen, r, 1, 8).Split(' ').Count(x => x == code));
        }

        [Fact]
        public void BoxRockAndEarthBesideALineBreakThoseDiagonalOrFurtherSurviveAndStay()
        {
            var g = Run(1);
            // Paints a vertical 5 5 5 at column 4, rows 3 to 5. Box (3,4), Rock (5,3) and Earth
            // (4,6) touch it and break. Box (3,2) and Rock (5,6) touch it only diagonally and
            // stay.
            Paint(g, "", "", "...5", "...5", "...5");
            Put(g, "Box", 3, 4, 3, 2);
            Put(g, "Rock", 5, 3, 5, 6);
            Put(g, "Earth", 4, 6);
            g.Do("wait 3");
            var s = g.Look();
            Assert.True(Cell(s, 3, 2) == "Bx" && Cell(s, 5, 6) == "Rk");
            Assert.True(Count(s, "Bx") == 1 && Count(s, "Rk") == 1 && Count(s, "Ea") == 0);
        }

        [Fact]
        public void IceTakesAHitForItsTokenAVinedTokenCannotBeSwappedUntilAHitFreesIt()
        {
            var g = Run(1);
            Paint(g, "", "", "...5", "..5.5");
            Put(g, "vines", 4, 3);
            Put(g, "ice", 5, 3);
            // The 5 at (4,3) is vined, so the swap down is refused. Row 3 still shows 5~ and the
            // ice mark on (5,3), and no move is spent.
            g.Do("wait 1", "swap 4 3 down", "wait 1");
            Assert.Equal("1 2 1 5~ 1i 2 1", Row(g.Look(), 3));
            // Row 3 now has 5 at columns 3 to 5. The plain 5 at column 3 dies and the 3 above
            // falls in, the vined 5 only loses its vines, and the iced 5 only its ice.
            Paint(g, "", "", "..5.5");
            g.Do("wait 2");
            var s = g.Look();
            Assert.Equal("1 2 3 5 5 2 1", Row(s, 3));
            Assert.Contains("moves 0,", s);
            // The freed token can now be swapped, which counts one move.
            g.Do("swap 4 3 down", "wait 2");
            Assert.Contains("moves 1,", g.Look());
        }

        [Fact]
        public void SeedsRollIntoAFreedCellAndALineBesideThemCollectsThemToTheSeedObjective()
        {
            var g = Run(8, ",'Powers':{'Power4':60}");
            // The hammer (power 4) on (3,8) opens cells that seeds roll into, as row 8 shows.
            g.Do("wait 1", "drop 4 3 8", "wait 3.5");
            Assert.Equal("3 Sd Sd Sd 1 4 Sd 4", Row(g.Look(), 8, 1, 8));
            Assert.Contains("seed_token 4 left", g.Screen);
            // Makes 1 1 1 in row 7, columns 1 to 3, beside the seeds of row 8, and two seeds are
            // collected.
            Paint(g, "", "", "", "", "", "", ".11");
            g.Do("wait 3");
            Assert.Contains("seed_token 2 left", g.Look());
        }

        [Fact]
        public void ButterfliesFallCannotBeMatchedAndALineBesideThemFreesThemToTheButterflyObjective()
        {
            var g = Run(9);
            // Three butterflies side by side at (1,7) to (3,7) do not match.
            Put(g, "Butterfly", 1, 7, 2, 7, 3, 7);
            // The 5 5 5 at row 4, columns 4 to 6 clears. Tokens above fall one row, carrying
            // butterflies to (4,2) and (5,3) and leaving (4,1) empty.
            Paint(g, "", "", "", "...555");
            g.Do("wait 3");
            var s = g.Look();
            Assert.True(Cell(s, 4, 2) == "Bf" && Cell(s, 5, 3) == "Bf" && Cell(s, 4, 1) == "..");
            Assert.Equal("Bf Bf Bf", Row(s, 7, 1, 3));
            // 1 1 1 on row 8 beside the three butterflies frees them. Two remain on the objective
            // and five Bf stay on the board.
            Paint(g, "", "", "", "", "", "", "", "111");
            g.Do("wait 3");
            s = g.Look();
            Assert.Contains("butterfly1 2 left", s);
            Assert.Equal(5, Count(s, "Bf"));
        }

        [Fact]
        public void AnItemUnderATabIsCollectedWhenItsTokenDiesNotWhenALineIsBesideNorWhenIceTakesTheHammer()
        {
            var g = Run(3, ",'Powers':{'Power4':60}");
            // A line at row 7, columns 1 to 3 sits above the item at (3,8) but does not collect
            // it.
            Paint(g, "", "", "", "", "", "", "555");
            g.Do("wait 3");
            var s = g.Look();
            Assert.Contains("yellow_objective 3 left", s);
            Assert.True(!Cell(s, 3, 7).Contains("*") && Cell(s, 3, 8).Contains("*"));
            // With ice on (3,8), the hammer only breaks the ice. Trimming the colour digits leaves
            // just the item mark, and three items still remain.
            Put(g, "ice", 3, 8);
            g.Do("drop 4 3 8", "wait 3");
            s = g.Look();
            Assert.Contains("yellow_objective 3 left", s);
            Assert.Equal("*", Cell(s, 3, 8).Trim('0', '1', '2', '3', '4', '5'));
        }

        [Fact]
        public void ABombInALineBlowsTheEightTabsAroundIt()
        {
            var g = Run(1);
            // Row 2 gets 5 5 5 and its middle becomes a bomb. The line sets the bomb off, emptying
            // columns 1 to 3 in rows 1 to 3, while column 4 keeps 2 4 2.
            Paint(g, "", "555");
            Put(g, "Bomb", 2, 2);
            g.Do("wait 2");
            var s = g.Look();
            for (int r = 1; r <= 3; r++)
                Assert.Equal(".. .. .. " + (r == 2 ? "4" : "2"), Row(s, r, 1, 4));
        }

        [Fact]
        public void AHitSuperBombSendsFireToEveryTabTwoAroundAndItCollectsTheItemsThere()
        {
            var g = Run(3, ",'Powers':{'Power4':60}");
            // The hammer on (4,6) sets off the super bomb, whose fire reaches columns 2 to 6, rows
            // 4 to 8. Rows 1 to 3 of those columns fall five rows, so row 7 shows the old row 2 (4
            // 3 4 3 4 in columns 2 to 6) and rows 1 to 5 there are empty.
            Put(g, "SuperBomb", 4, 6);
            g.Do("wait 1", "drop 4 4 6", "wait 5");
            var s = g.Look();
            for (int r = 1; r <= 5; r++)
                Assert.Equal(r % 2 == 1 ? "1 .. .. .. .. .. 1 2" : "3 .. .. .. .. .. 3 4", Row(s, r, 1, 8));
            Assert.Equal("1 4 3 4 3 4 1 2", Row(s, 7, 1, 8));
            Assert.Contains("yellow_objective done", s);
        }

        [Fact]
        public void AJokerSwappedWithATokenClearsThatColour()
        {
            var g = Run(1);
            // Swapping the joker at (4,4) up with the 2 at (4,3) removes every 2 and uses one
            // move.
            Put(g, "Joker", 4, 4);
            g.Do("wait 1", "swap 4 4 up", "wait 4");
            var s = g.Look();
            Assert.Contains("token2 done", s);
            Assert.Equal(0, Count(s, "2"));
            Assert.Contains("moves 1,", s);
        }

        [Fact]
        public void AtLevelEndArmedBombsAndJokersGoOffBeforeTheResults()
        {
            // --debug lets the script send key n, which ends the level.
            var g = Run(1, "", "--debug");
            Put(g, "Bomb", 2, 6);
            Put(g, "Joker", 5, 3);
            g.Do("wait 1", "key n", "wait 1.5");
            var s = g.Look();
            Assert.DoesNotContain("dialogs:", s);
            // Before any dialog, the bomb at (2,6) clears rows 5 to 7 of columns 1 to 3, so column
            // 2 shows its old rows 1 to 4 three rows lower. The joker at (5,3) has taken every 1.
            Assert.Equal(".. .. .. 2 4 2 4", Col(s, 2));
            Assert.Equal(0, Count(s, "1"));
            g.Do("wait 6");
            Assert.Contains("dialogs: formLevelCompleted", g.Look());
        }

        [Fact]
        public void LightningStrikesAColumnHammerATokenHummingbirdAColourButNotFromAButterflyEachUseCounted()
        {
            var g = Run(9, ",'Powers':{'Power2':60,'Power3':60,'Power4':60}", "--debug");
            // Row 8, column 1 becomes a vined 4 and (1,3) a box. The first number of drop picks
            // the power.
            Paint(g, "", "", "", "", "", "", "", "4");
            Put(g, "vines", 1, 8);
            Put(g, "Box", 1, 3);
            g.Do("wait 1", "drop 3 1 5", "wait 3");
            // Lightning (power 3) down column 1 leaves the 4 in place, without its vines.
            Assert.Equal("4", Cell(g.Look(), 1, 8));
            g.Do("drop 4 3 8", "wait 3", "drop 2 4 1", "wait 1");
            // The hummingbird dropped on (4,1) is not spent and still reads 60/60 ready.
            Assert.Contains("2 hummingbird 60/60 ready", g.Look());
            // Used on (2,4), the hummingbird removes every 4. Column 1 and (3,1) are empty after
            // the earlier strikes.
            g.Do("drop 2 2 4", "wait 6");
            var s = g.Look();
            Assert.Equal(".. .. .. .. .. .. .. ..", Col(s, 1, 8));
            Assert.Equal("..", Cell(s, 3, 1));
            Assert.Equal(0, Count(s, "4"));
            g.Do("key n", "wait 6");
            // The level-end log line closes with the per-power use counts 0;1;1;1.
            Assert.EndsWith(";0;1;1;1", g.File("log.csv").Trim());
        }
    }
}

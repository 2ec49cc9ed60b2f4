/*
 * Drives the match-3 level scene through GameRun and checks the board by reading the text grid
 * that Look prints. Run writes a save at a chosen level with help off and waits for the board.
 * Paint then overwrites token sprites through the live Board object so each test sets up a known
 * layout. Cell, Row and Field parse the printed grid, letting asserts compare columns and rows by
 * their codes. Swaps, drops, clicks and waits go through Do; the save file, log.csv and static
 * fields are then inspected for the results.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>Match-3 level play and the power bars, from saves that start in the level scene.</summary>
    public class LevelTests
    {
        // level 1's field (columns and rows 1..7): no line, and no swap makes one
        static readonly string[] Plain = { "1212121", "3434343", "1212121", "3434343", "1212121", "3434343", "1212121" };

        /// <summary>Starts level N for a player (JSON fields, ' for ") with help off unless the fields say otherwise.</summary>
        static GameRun Run(string player = "", int level = 1, params string[] args)
        {
            // Help is written before the caller's fields, so a caller can turn it back on with its
            // own ShowHelp; any extra arguments go before the fixed "--scene level" pair.
            var g = new GameRun(GameRun.Save("'Level':" + level + ",'ShowHelp':false" + player), args.Concat(new[] { "--scene", "level" }).ToArray());
            g.Do("wait 3");
            return g;
        }

        /// <summary>
        /// Reaches the live board object through the static board field of Board, typed dynamic so
        /// its members can be set directly.
        /// </summary>
        static dynamic Board(GameRun g) { return g.Static("Board", "board"); }

        /// <summary>Gives the tokens of rows 1.. (from column 1) the sprites of a picture through Token.TrocaTipo: 1-5 token1-5, C carrot, a-z a piece that matches nothing, . unchanged.</summary>
        static void Paint(GameRun g, params string[] rows)
        {
            // Tabs is indexed column first, then row; row strings are zero-based while the board
            // starts at 1, hence the +1 on both.
            dynamic tabs = Board(g).Tabs;
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    if (rows[r][c] != '.')
                        tabs[c + 1, r + 1].Token.TrocaTipo("token" + (rows[r][c] == 'C' ? "15" : rows[r][c].ToString()));
        }

        /// <summary>
        /// Painting Plain first wipes whatever layout the level filled in, so the picture, split at
        /// '|' into rows from row 1, only has to give the cells that differ.
        /// </summary>
        static GameRun Painted(string picture = "", string player = "")
        {
            var g = Run(player);
            Paint(g, Plain);
            Paint(g, picture.Split('|'));
            return g;
        }

        /// <summary>The code that look shows at column c, row r.</summary>
        static string Cell(string screen, int c, int r)
        {
            var lines = screen.Split('\n');
            // The grid starts two lines below the "board " header, and each column is five
            // characters wide from offset 3. Padding to 8+5c keeps Substring in range on a short
            // line: for c = 1 the line is padded to 13 characters and characters 8 to 12 are read.
            var line = lines[Array.FindIndex(lines, l => l.StartsWith("board ")) + 2 + r].TrimEnd('\r').PadRight(8 + 5 * c);
            return line.Substring(3 + 5 * c, 5).Trim();
        }

        static string Row(string screen, int r, int c0 = 1, int n = 7)
        {
            // Joins n cells starting at column c0; the defaults give the seven playable columns of
            // row r.
            return string.Join(" ", Enumerable.Range(c0, n).Select(c => Cell(screen, c, r)));
        }

        /// <summary>
        /// Joins rows 1 to 7 into one string, so two whole boards can be compared with a single
        /// Equal.
        /// </summary>
        static string Field(string screen) { return string.Join(" ", Enumerable.Range(1, 7).Select(r => Row(screen, r))); }

        [Fact]
        public void ALevelOpensFilledFramedWithoutLinesAndListsItsObjectives()
        {
            var s = Run().Look();
            Assert.Contains("texts: Level 1", s);
            Assert.Contains("clickable: btMenu Power1 Power2 Power3 Power4", s);
            Assert.Contains("objectives: token1 12 left, token2 12 left", s);
            // Row 0, row 8, column 0 and column 8 are the frame; all nine cells of a frame row
            // print as "##".
            string frame = string.Join(" ", Enumerable.Repeat("##", 9));
            Assert.Equal(frame, Row(s, 0, 0, 9));
            Assert.Equal(frame, Row(s, 8, 0, 9));
            for (int r = 1; r <= 7; r++)
                Assert.True(Cell(s, 0, r) == "##" && Cell(s, 8, r) == "##");
            for (int c = 1; c <= 7; c++)
                for (int r = 1; r <= 7; r++)
                {
                    Assert.Contains(Cell(s, c, r), new[] { "1", "2", "3", "4" });
                    // No three equal codes may sit in a row or column; the c <= 5 and r <= 5
                    // bounds keep c + 2 and r + 2 inside the seven playable cells.
                    Assert.False(c <= 5 && Cell(s, c, r) == Cell(s, c + 1, r) && Cell(s, c, r) == Cell(s, c + 2, r));
                    Assert.False(r <= 5 && Cell(s, c, r) == Cell(s, c, r + 1) && Cell(s, c, r) == Cell(s, c, r + 2));
                }
        }

        [Fact]
        public void EveryLevelFileFrom1To100OpensAFilledBoardWithObjectives()
        {
            var g = Run();
            for (int level = 1; level <= 100; level++)
            {
                ((dynamic)g.Static("Main", "main")).player.Level = level;
                // Reloading the scene after changing player.Level makes each pass load the next
                // level file in the same session.
                g.Call("UnityEngine.Application", "LoadLevel", "level");
                var s = g.Do("wait 1", "look");
                Assert.Contains("texts: Level " + level + " ", s);
                Assert.Contains("board Playing", s);
                Assert.DoesNotContain("=empty", s);
                Assert.Matches("objectives: \\w+ \\d+ left", s);
            }
        }

        [Fact]
        public void ASwapThatMakesALineCountsAMoveKillsItDropsTheTokensAboveAndRefills()
        {
            // Row 3 becomes 1 1 2 1 1 2 1. Swapping column 4 left gives 1 1 1 2 …, a line in
            // columns 1 to 3. Once it is killed, row 2's 3 4 3 falls into row 3 and row 1's 1 2 1
            // into row 2, as the asserts expect.
            var g = Painted("||.121");
            g.Do("wait 1", "swap 4 3 left", "wait 4");
            var s = g.Look();
            Assert.Contains("moves 1,", s);
            Assert.Matches("token1 [0-9] left", s);
            Assert.Equal("1 2 1", Row(s, 2, 1, 3));
            Assert.Equal("3 4 3", Row(s, 3, 1, 3));
            Assert.DoesNotContain("=empty", s);
        }

        [Fact]
        public void ASwapThatMakesNoLineSwapsBackAndCountsNothing()
        {
            var g = Painted();
            g.Do("wait 1", "swap 4 3 left");
            // Read straight after the swap, columns 3 and 4 of Plain's 1 2 1 2 are exchanged;
            // after the wait, Field must equal Plain again.
            Assert.Equal("1 2 2 1 1 2 1", Row(g.Look(), 3));
            g.Do("wait 2");
            Assert.Equal(string.Join(" ", string.Concat(Plain).ToCharArray()), Field(g.Look()));
            Assert.Contains("moves 0,", g.Screen);
        }

        [Theory]
        [InlineData("||.1212|..1", "3 4 up", 3, 3, "1b")]
        [InlineData("||.121|..1", "3 4 up", 3, 3, "1s")]
        [InlineData("|..1|.12|..1", "3 2 down", 3, 5, "1j")]
        public void FourInALineLeaveABombFiveASuperBombCrossingLinesAJoker(string picture, string swap, int c, int r, string code)
        {
            // In the first case row 3 is 1 1 2 1 2 2 1 and column 3 row 4 is 1. The swap up puts a
            // 1 at column 3, making four 1s in columns 1 to 4, and the bomb is left at 3,3. The
            // second case gives five and a super bomb.
            var g = Painted(picture);
            g.Do("wait 1", "swap " + swap, "wait 3");
            Assert.Equal(code, Cell(g.Look(), c, r));
        }

        [Fact]
        public void TokensOnTabsOfAnotherKeyIndexDoNotMatch()
        {
            var g = Run();
            // The tab is given another key index before painting, so the three 1s in row 3 stay
            // unmatched and the objective stays at 12. Resetting it to 0 lets the same line match
            // on the next check.
            Board(g).Tabs[2, 3].KeyIndex = 1;
            Paint(g, Plain);
            Paint(g, "", "", "111");
            g.Do("wait 2");
            Assert.Equal("1 1 1", Row(g.Look(), 3, 1, 3));
            Assert.Contains("token1 12 left", g.Screen);
            Board(g).Tabs[2, 3].KeyIndex = 0;
            g.Do("wait 3");
            Assert.Matches("token1 [0-9] left", g.Look());
        }

        [Fact]
        public void TokensSlideDiagonallyIntoTheCellsUnderAnObstacle()
        {
            var g = Painted(".aec|.b.d|.f.g|..5|..5|..5");
            dynamic token = Board(g).Tabs[3, 2].Token;
            // TipoToken is looked up in the token's own assembly because the test project cannot
            // name the type directly. The letters match nothing, so only the three 5s in column 3
            // are killed, and the cells under the Box must be refilled from the side.
            token.Configura((dynamic)Enum.Parse(((object)token).GetType().Assembly.GetType("TipoToken"), "Box"), "");
            g.Do("wait 4");
            var s = g.Look();
            Assert.Equal("Bx", Cell(s, 3, 2));
            Assert.DoesNotContain("=empty", s);
        }

        [Theory]
        [InlineData(0, 98, "N/A")]
        [InlineData(2, 123, "+25")]
        public void MeetingTheObjectivesEndsTheLevelCountsItsGoldAndContinueBanksIt(int mode, int gold, string bonus)
        {
            // Four full lines of 1 and 2 clear both objectives at once in the cascade.
            var g = Painted("1111111|2222222|1111111|2222222", ",'GameMode':" + mode);
            g.Do("wait 25");
            var s = g.Look();
            Assert.Contains("dialogs: formLevelCompleted", s);
            Assert.Contains("objectives: token1 done, token2 done", s);
            Assert.Contains("| " + bonus + " |", s);
            // Mode 0 shows no bonus and ends with 98 gold; mode 2 adds 25, giving 98 + 25 = 123,
            // and Continue saves that total along with level 2.
            Assert.Contains(" x " + gold, s);
            g.Do("click btContinue", "wait 6");
            Assert.Contains("scene garden", g.Look());
            Assert.Contains("\"Level\":2,", g.File("save.sav"));
            Assert.Contains("\"Gold\":" + gold + ",", g.File("save.sav"));
        }

        [Fact]
        public void InChallengeModeTheLastMovesLineIsKilledThenTheNoMovesDialogOpensAndRetryRestarts()
        {
            var g = Painted("||.121", ",'GameMode':2");
            Assert.Contains("| 25 |", g.Look());
            // With the limit cut to 1, the single line-making swap uses the last move, and the
            // line is still killed before the no-moves dialog opens.
            Board(g).Info.MovementsLimit = 1;
            g.Do("wait 1", "swap 4 3 left", "wait 3");
            Assert.Contains("dialogs: formNoMovesLeft", g.Look());
            Assert.Matches("token1 [0-9] left", g.Screen);
            g.Do("click btRetry", "wait 5");
            Assert.Contains("moves 0, time 0:0", g.Look());
            // Retry reloads the level, so the moves left return to the 25 shown at the start.
            Assert.Contains("moves left 25", g.Screen);
        }

        [Fact]
        public void InTimedModeTheClockRunsOutIntoTheTimeOverDialogWhichLeadsBackToTheGarden()
        {
            var g = Run(",'GameMode':1");
            Assert.Contains("| 3:57 |", g.Look());
            // The clock is cut to 10 seconds so it runs out during the following 9-second wait.
            Board(g).Info.TimeLimit = 10;
            g.Do("wait 9");
            Assert.Contains("dialogs: formTimeOver", g.Look());
            g.Do("click btGarden", "wait 6");
            Assert.Contains("scene garden", g.Look());
        }

        [Fact]
        public void TheShuffleButtonUnlocksAfter180SecondsAndMixesTheTokens()
        {
            var g = Run();
            Assert.DoesNotContain("btShuffle", g.Look());
            // Run already waited 3 seconds, so 178 more gives 181, past the 180 at which the
            // shuffle button appears.
            g.Do("wait 178");
            var before = Field(g.Look());
            Assert.Contains("btShuffle", g.Screen);
            g.Do("click btShuffle");
            var after = Field(g.Look());
            Assert.NotEqual(before, after);
            // The shuffle must change the layout but keep the same multiset of codes, so both
            // sorted lists match.
            Assert.Equal(before.Split(' ').OrderBy(x => x), after.Split(' ').OrderBy(x => x));
        }

        [Fact]
        public void AfterTenSecondsWithoutAMoveTheHintArrowPointsAtAValidSwap()
        {
            var g = Painted("||.121");
            // With the 3-second load, 6 seconds make 9, under the 10-second hint delay; 2 more
            // make 11. In row 3, 1 1 2 1 1 2 1, swapping column 2 right makes 1s in columns 3 to
            // 5, which is the hinted move.
            g.Do("wait 6");
            Assert.DoesNotContain("hint arrow", g.Look());
            g.Do("wait 2");
            Assert.Contains("hint arrow: right at 2,3", g.Look());
            g.Do("swap 2 3 right", "wait 1");
            Assert.Contains("moves 1,", g.Look());
        }

        [Fact]
        public void RotatingLeftTurnsTheGridAQuarterClockwiseAndRightTurnsItBack()
        {
            var g = Run();
            var before = g.Look();
            g.Do("click btRotateLeft", "wait 1");
            var left = g.Look();
            // A quarter turn clockwise moves the cell at column c, row r to column 8 − r, row c;
            // for example, the top-left cell 1,1 ends up at 7,1.
            for (int c = 1; c <= 7; c++)
                for (int r = 1; r <= 7; r++)
                    Assert.Equal(Cell(before, c, r), Cell(left, 8 - r, c));
            g.Do("click btRotateRight", "wait 1");
            Assert.Equal(Field(before), Field(g.Look()));
        }

        [Fact]
        public void TheBoardDoesNotTurnWhileTokensFall()
        {
            var g = Painted("||.121");
            // The rotate click comes 0.5 seconds after the swap, while tokens are still falling,
            // so it is ignored and the rows match the plain swap test.
            g.Do("wait 1", "swap 4 3 left", "wait 0.5", "click btRotateLeft", "wait 3");
            var s = g.Look();
            Assert.Equal("1 2 1", Row(s, 2, 1, 3));
            Assert.Equal("3 4 3", Row(s, 3, 1, 3));
        }

        [Fact]
        public void TheMenuOpensTheOptionsAndRestartsTheLevel()
        {
            var g = Run();
            g.Do("wait 5", "click btMenu", "wait 1", "click btOptions", "wait 1");
            Assert.Contains("dialogs: formOptions(Clone), formMenu", g.Look());
            g.Do("click btCancel", "wait 2");
            // Carriage returns are removed so the newline check shows that formMenu is the only
            // dialog left once options closes.
            Assert.Contains("dialogs: formMenu\n", g.Look().Replace("\r", ""));
            g.Do("click btRestart", "wait 5");
            Assert.Contains("time 0:0", g.Look());
            Assert.DoesNotContain("dialogs:", g.Screen);
        }

        [Fact]
        public void ATutorialMessageShowsOnceAndIsSaved()
        {
            var g = Run(",'ShowHelp':true");
            Assert.Contains("dialogs: formTutorial", g.Look());
            g.Do("wait 2");
            Assert.Contains("Hello, Ann! Swap two neighbouring pieces", g.Look());
            g.Do("click btOk", "wait 1");
            // OK records the tutorial as seen in the save, so the new run on the same data shows
            // no dialog.
            Assert.Contains("\"tutorial_1\":true", g.File("save.sav"));
            var again = new GameRun(g.Data, "--scene", "level");
            again.Do("wait 6");
            Assert.DoesNotContain("dialogs:", again.Look());
        }

        [Fact]
        public void TheHelpCheckboxOfATutorialMessageTurnsTheNextOnesOff()
        {
            // Level 2 with the first tutorial already seen opens on the next tutorial message.
            var g = Run(",'ShowHelp':true,'Messages':{'tutorial_1':true}", 2);
            g.Do("wait 2");
            Assert.Contains("Each level has objectives", g.Look());
            // Unticking the help box before OK saves ShowHelp false, so no further tutorial opens.
            g.Do("click cbShowHelp", "click btOk", "wait 5");
            Assert.DoesNotContain("dialogs:", g.Look());
            Assert.Contains("\"ShowHelp\":false", g.File("save.sav"));
        }

        [Fact]
        public void InADebugBuildKeyNSkipsTheLevelAndLogsItToLogCsv()
        {
            // The "--debug" flag goes ahead of the scene arguments and enables the N key.
            var g = Run("", 1, "--debug");
            g.Do("key n", "wait 5");
            Assert.Contains("dialogs: formLevelCompleted", g.Look());
            var log = g.File("log.csv").Replace("\r", "").Split('\n');
            Assert.Equal("Level;Total Gold;Time;Movements;Matchs;Shuffle;Joker;Bomb;Power Gopher;Power Hummingbird;Power Lightning;Power Pickaxe", log[0]);
            // The first data row gives level 1, 98 gold, 3 seconds and 0 moves, since the level
            // was skipped without any swap.
            Assert.StartsWith("1;98;3;0;", log[1]);
        }

        [Fact]
        public void KillingCarrotsChargesTheGopherBarOneEach()
        {
            // Three carrots (token15) in row 1 make a line, and each killed carrot adds one to the
            // gopher bar.
            var g = Painted("CCC");
            g.Do("wait 3");
            Assert.Contains("1 gopher 3/60,", g.Look());
        }

        [Fact]
        public void AFullBarDroppedOnATokenFiresAndIsSpentABarShortOfItsCountStays()
        {
            // Bar 1 starts full at 60; bar 4 is one short at 59.
            var g = Painted("", ",'Powers':{'Power1':60,'Power4':59}");
            Assert.Contains("| 60 | 60 | 1 |", g.Look());
            // The pickaxe at 59/60 is dropped first and does not fire. The gopher fires at column
            // 3, row 3 and is spent to 0.
            g.Do("drop 4 3 3", "drop 1 3 3", "wait 6");
            var s = g.Look();
            Assert.Contains("1 gopher 0/60, 2 hummingbird 0/60, 3 lightning 0/60, 4 pickaxe 59/60", s);
            // Row 2 now holds Plain's row 1 and row 3 its row 2, so the whole of row 3 was removed
            // and the rows above dropped by one.
            Assert.Equal("1 2 1 2 1 2 1", Row(s, 2));
            Assert.Equal("3 4 3 4 3 4 3", Row(s, 3));
        }
    }
}

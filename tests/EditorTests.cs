/*
 * Drives the level editor scene through GameRun commands and checks its printed screen, board
 * fields read by reflection, and saved level files. Editor writes a save with one player at the
 * given level, can copy a shipped level file into the data folder's levels directory, then opens
 * the editor scene and waits one second. Each test builds a board with tab clicks, token toggles
 * and objective buttons before asserting. Grid cuts the board out of a screen so comparisons
 * ignore the rest of it.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    /// <summary>The level editor: new board, token toggles, objectives, save and load, test play.</summary>
    public class EditorTests
    {
        static GameRun Editor(int level = 1, string shipped = null)
        {
            var data = GameRun.Save("'Level':" + level);
            if (shipped != null)
            {
                Directory.CreateDirectory(Path.Combine(data, "levels"));
                // The shipped file is stored under the level's own number, so shipped 4 at level 4
                // lands in levels/4.txt.
                File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", shipped + ".txt"), Path.Combine(data, "levels", level + ".txt"));
            }
            var g = new GameRun(data, "--scene", "editor");
            g.Do("wait 1");
            return g;
        }

        // The host has no command to press a given tab: this sends the engine message its click would.
        static void ClickTab(GameRun g, int c, int r) { g.Do("tab " + c + " " + r); }

        /// <summary>
        /// Lazy single-line match from "board " to the first "legend", keeping only the grid rows;
        /// with no match the value is an empty string.
        /// </summary>
        static string Grid(string screen) { return Regex.Match(screen, @"board .*?legend", RegexOptions.Singleline).Value; }

        [Fact]
        public void NewBoardIsAnEmptyGridWhereAClickShowsOrHidesATabAndRedrawsTheFrame()
        {
            var g = Editor();
            Assert.Contains("0    1    2    3    4    5    6    7    8    9\n 0\n", g.Look());
            ClickTab(g, 3, 4);
            ClickTab(g, 4, 4);
            // Each column is five characters wide, as in the header row.
            Assert.Contains(" 4           ##   ..   ..   ##\n", g.Look());
            dynamic board = g.Static("Board", "board");
            Assert.Equal("tab_grid", (string)board.Tabs[0, 0].TabSprite.CurrentSprite.name);
            ClickTab(g, 4, 4);
            Assert.Contains(" 4           ##   ..   ##\n", g.Look());
            g.Do("click btNew");
            Assert.DoesNotContain("..", Grid(g.Look()));
        }

        [Fact]
        public void TokenTogglesShowTheLevelsTokensAndEditThem()
        {
            var g = Editor(1, "1");
            Assert.Contains("[x] token4 | [ ] token5", g.Look());
            g.Do("click token4", "click token5", "click btSave", "wait 1", "click 1", "wait 1");
            Assert.Contains("\"AvailableTokens\":[\"token1\",\"token2\",\"token3\",\"token5\"]", g.File("levels/1.txt"));
        }

        [Fact]
        public void GoalsStepByOneOrTenNeverGoNegativeAndPowerTokensLeaveNoGap()
        {
            var g = Editor();
            g.Do("click token1", "click token15", "click token2", "click btObjectives", "wait 1",
                "click btPlusToken1", "click btMinusToken1", "click btMinusToken1", "click btPlusToken2",
                "hold leftcontrol", "click btPlusToken3", "click btPlusToken3", "click btMinusToken3", "release leftcontrol", "wait 0.1");
            dynamic goals = ((dynamic)g.Static("Board", "board")).Objectives;
            // Token1 goes +1, -1, -1 and is expected at 0, not -1; with left control held each
            // step is ten, so Token3 gets 10 + 10 - 10 = 10, while Token2 stays 0.
            Assert.Equal(new[] { 0, 0, 10 }, new int[] { goals.Token1.Qtde, goals.Token2.Qtde, goals.Token3.Qtde });
            Assert.Equal("token2", (string)goals.Token3.spriteID);
            Assert.Contains("| x 10", g.Look());
            dynamic token2 = g.Call("UnityEngine.GameObject", "Find", "Token2"), token3 = g.Call("UnityEngine.GameObject", "Find", "Token3");
            Assert.Equal(0f, (float)token2.transform.localScale.x);
            Assert.Equal(-87f, (float)token3.transform.localPosition.y);
        }

        [Fact]
        public void SaveWritesTheLevelFileAndLoadReadsItBack()
        {
            var g = Editor();
            ClickTab(g, 2, 2);
            g.Do("click token1", "click btObjectives", "wait 1", "click btPlusSeed", "click btClose", "wait 1", "click btSave", "wait 1", "click 5", "wait 1");
            Assert.Contains("\"Level\":5", g.File("levels/5.txt"));
            g.Do("click token1", "click btNew", "click btLoad", "wait 1");
            // The load list offers the saved level 5 and the cancel button as its clickable items.
            Assert.Contains("clickable: 5 btCancel", g.Look());
            g.Do("click 5", "wait 1", "click btObjectives", "wait 1");
            var screen = g.Look();
            Assert.Contains(" 2      ##   ..   ##\n", screen);
            Assert.Contains("[x] token1", screen);
            Assert.Contains("| x 1", screen);
        }

        [Fact]
        public void TestPlayPlaysTheEditorsLevelAndComesBack()
        {
            var g = Editor(3);
            ClickTab(g, 2, 2);
            ClickTab(g, 3, 2);
            g.Do("click token1", "click token2", "click btObjectives", "wait 1", "click btPlusToken1", "click btClose", "wait 1", "click btPlay", "wait 4");
            var screen = g.Look();
            Assert.Contains("objectives: token1 1 left", screen);
            // Each class [12] accepts a 1 or a 2 in the two cells set on row 2.
            Assert.Matches(@" 2      ##   [12]    [12]    ##\n", screen);
            g.Do("click btOk", "wait 1", "click btBackToEditor", "wait 1");
            screen = g.Look();
            Assert.Contains("scene editor", screen);
            Assert.Contains(" 2      ##   ..   ..   ##\n", screen);
        }

        [Fact]
        public void ALevelFileSavedAndLoadedAgainGivesTheSameBoard()
        {
            var g = Editor(4, "4");
            var before = Grid(g.Look());
            g.Do("click btSave", "wait 1", "click 30", "wait 1", "click btNew", "click btLoad", "wait 1", "click 30", "wait 1");
            // Drops a digit 1-5 or C, L, P or H just before "~" so cells differing only in that
            // mark compare equal.
            string mask(string s) => Regex.Replace(s, "[1-5CLPH]~", "~");
            Assert.Equal(mask(before), mask(Grid(g.Look())));
            g.Do("click btSave", "wait 1", "click 31", "wait 1");
            // Once the Level field is renamed back, saving the loaded board again must give the
            // same text as the first save.
            Assert.Equal(g.File("levels/30.txt"), g.File("levels/31.txt").Replace("\"Level\":31", "\"Level\":30"));
        }
    }
}

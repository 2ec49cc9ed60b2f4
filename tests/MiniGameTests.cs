/*
 * Drives the hidden-object and memory mini-games through scripted GameRun steps, then checks the
 * screen text, the saved file and the positions of HUD objects. Start writes a save with ten gold,
 * preset message flags, four equal powers and a given mini-game list, then opens a scene. Do feeds
 * a pipe-separated script and returns what the run printed, which is where refused clicks show up.
 * F walks Unity objects by reflection, so a test can compare the butterfly's position with an
 * item's. Gold rises by 100 on a win and stays at 10 after a skip or a power fill.
 */
using System.IO;
using Xunit;

namespace Tests
{
    public class MiniGameTests
    {
        /// <summary>
        /// The single-quoted text goes to GameRun.Save. Every power gets the same value, so
        /// Start("ho1", 6, 20) saves Power1 to Power4 as 20. The minigames text is spliced in as
        /// raw list entries.
        /// </summary>
        static GameRun Start(string scene, int level, int powers = 60, string minigames = "")
        {
            var p = "'Power1':" + powers + ",'Power2':" + powers + ",'Power3':" + powers + ",'Power4':" + powers;
            return new GameRun(GameRun.Save("'Level':" + level + ",'Gold':10,'Messages':{'NeedSelectGameMode':false,'IntroGame':true,'garden1':true,'garden2':true},"
                + "'Powers':{" + p + "},'MinigameList':[" + minigames + "]"), "--scene", scene);
        }

        /// <summary>
        /// Clicks the seven ho1 items left after flower1, then waits for the completion panel.
        /// Together with flower1 this finds all eight objects the label counts (3 + 1 + 2 + 2).
        /// </summary>
        const string AllHO1 = "click flower2|click flower3|click butterfly1|click bird1|click bird2|click mushroom1|click mushroom2|wait 7";

        /// <summary>
        /// Each '|' piece becomes one command. The returned text holds messages such as "btHint
        /// can't be clicked now".
        /// </summary>
        static string Do(GameRun g, string script) { return g.Do(script.Split('|')); }

        /// <summary>
        /// Reads a public field, else a public property. A name that is neither makes GetProperty
        /// return null, and the call then throws.
        /// </summary>
        static object F(object o, string name)
        {
            var f = o.GetType().GetField(name);
            return f != null ? f.GetValue(o) : o.GetType().GetProperty(name).GetValue(o);
        }

        [Fact]
        public void HiddenObjects_FoundItemsLeaveTheirLabelAndCompletionPaysGold_ThenPlayGoesOn()
        {
            var g = Start("garden", 6);
            Do(g, "click btPlay|wait 5");
            Assert.Contains("3 flowers | 1 butterfly | 2 birds | 2 mushrooms | Find the hidden objects!", g.Look());
            Do(g, "wait 2|click btOk|wait 2.5|click flower1|wait 1");
            // The flower count lags the click: it still reads 3 one second after the click and 2
            // after four more seconds.
            Assert.Contains("3 flowers", g.Look());
            Do(g, "wait 4");
            Assert.Contains("2 flowers", g.Look());
            Do(g, AllHO1);
            Assert.Contains("0 flower | 0 butterfly | 0 bird | 0 mushroom | Well done! +100 gold", g.Look());
            // 10 starting gold plus the 100 reward.
            Assert.Contains("\"Gold\":110", g.File("save.sav"));
            Assert.Contains("{\"Name\":\"ho1\",\"Completed\":true}", g.File("save.sav"));
            // With ho1 saved as completed, Play from the garden now leads to the level scene.
            Do(g, "click btBack|wait 5|click btPlay|wait 5");
            Assert.Contains("== scene level ==", g.Look());
        }

        [Fact]
        public void HiddenObjects_HintAfter60sSendsTheButterfly_SkipAfter240sEndsWithoutGold()
        {
            var g = Start("ho1", 6);
            // From btOk, 2.5 + 58 seconds is still too early for the hint. It is accepted 1.5
            // seconds later, and 4.1 seconds after that the butterfly sits exactly on the first
            // item.
            Assert.Contains("btHint can't be clicked now", Do(g, "wait 2|click btOk|wait 2.5|wait 58|click btHint"));
            Do(g, "wait 1.5|click btHint|wait 4.1");
            var hud = g.Static("HOHud", "instance");
            var target = F(((System.Collections.IList)F(hud, "HOItems"))[0], "transform");
            var fly = F(F(hud, "ButterFly"), "transform");
            Assert.Equal(F(F(target, "position"), "x"), F(F(fly, "position"), "x"));
            Assert.Equal(F(F(target, "position"), "y"), F(F(fly, "position"), "y"));
            // Skip is still locked about 236 s after btOk (2.5 + 58 + 1.5 + 4.1 + 170) and opens
            // 10 s later, past 240 s.
            Assert.Contains("btSkip can't be clicked now", Do(g, "wait 170|click btSkip"));
            Do(g, "wait 10|click btSkip|wait 2.5");
            // The skip confirmation moves the HUD to y 20. btNo returns it to y 320 and play
            // continues.
            Assert.Equal(20f, F(F(F(hud, "transform"), "position"), "y"));
            Do(g, "click btNo|wait 2.5");
            Assert.Equal(320f, F(F(F(hud, "transform"), "position"), "y"));
            Do(g, "click btSkip|wait 2.5|click btYes|wait 5");
            Assert.Contains("== scene garden ==", g.Look());
            // A skip keeps the gold at 10 yet still records ho1 as completed.
            Assert.Contains("\"Gold\":10,", g.File("save.sav"));
            Assert.Contains("{\"Name\":\"ho1\",\"Completed\":true}", g.File("save.sav"));
        }

        [Fact]
        public void HiddenObjects_OnceTheFirstGroupIsFoundTheHintGoesToTheNextGroup()
        {
            var g = Start("ho1", 6);
            // With flowers 1 to 3 found, the hint targets HOItems[3], the butterfly, instead of
            // the first item. Only x is compared.
            Do(g, "wait 2|click btOk|wait 2.5|click flower1|click flower2|click flower3|wait 60|click btHint|wait 4.1");
            var hud = g.Static("HOHud", "instance");
            var fly = F(F(F(hud, "ButterFly"), "transform"), "position");
            var butterfly = F(F(((System.Collections.IList)F(hud, "HOItems"))[3], "transform"), "position");
            Assert.Equal("butterfly1", F(((System.Collections.IList)F(hud, "HOItems"))[3], "name"));
            Assert.Equal(F(butterfly, "x"), F(fly, "x"));
        }

        [Fact]
        public void HiddenObjects_PowersToFill_SecondPanelFillsTheClickedPowerWithoutGold()
        {
            var g = Start("ho1", 6, 20);
            Do(g, "wait 2|click btOk|wait 2.5|click flower1|" + AllHO1);
            // With every power at 20, the fill panel shows 40 for each. Picking Power2 raises only
            // that power to 60 and pays no gold. The scene stays on ho1 until a few seconds later.
            Assert.Contains("Choose a power to fill. | 40 | 40 | 40 | 40", g.Look());
            Do(g, "click btPower2|wait 1.5");
            Assert.Contains("\"Power1\":20,\"Power2\":60,\"Power3\":20", g.File("save.sav"));
            Assert.Contains("\"Gold\":10,", g.File("save.sav"));
            Assert.Contains("== scene ho1 ==", g.Look());
            Do(g, "wait 6");
            Assert.Contains("== scene garden ==", g.Look());
        }

        [Fact]
        public void Memory_AlikeCardsStayUnlikeTurnBack_CompletionPaysGold()
        {
            var g = Start("memory1", 13);
            // card1 and card2 show rose and tulip, which differ.
            Do(g, "wait 2|click btOk|wait 2.5|click card1|wait 0.6|click card2|wait 0.3");
            Assert.Contains("Pairs left: 4 | rose | tulip", g.Look());
            // While two unlike cards are face up, neither card3 nor card1 takes a click. Both turn
            // back within 0.8 s more.
            Assert.Contains("card3 can't be clicked now", Do(g, "click card3"));
            Assert.Contains("card1 can't be clicked now", Do(g, "wait 0.5|click card1"));
            Do(g, "wait 0.8");
            Assert.DoesNotContain("rose", g.Look());
            Do(g, "click card3|wait 0.6");
            Assert.Contains("daisy", g.Look());
            // Clicking a lone face-up card again turns it back.
            Do(g, "click card3|wait 1");
            Assert.DoesNotContain("daisy", g.Look());
            // card1 and card4 form the first pair, dropping the pairs left from 4 to 3. The next
            // script clears the other three pairs.
            Do(g, "click card1|wait 0.6|click card4|wait 1");
            Assert.Contains("Pairs left: 3", g.Look());
            Do(g, "click card2|wait 0.6|click card6|wait 1|click card3|wait 0.6|click card7|wait 1|click card5|wait 0.6|click card8|wait 5");
            Assert.Contains("Pairs left: 0 | Well done! +100 gold", g.Look());
            Assert.Contains("\"Gold\":110", g.File("save.sav"));
            Assert.Contains("{\"Name\":\"memory1\",\"Completed\":true}", g.File("save.sav"));
        }

        [Fact]
        public void Memory_SkipAfter120s_ThenPlayGoesOn()
        {
            // Level 13 with ho1 already completed sends Play from the garden straight into
            // memory1.
            var g = Start("garden", 13, 60, "{\"Name\":\"ho1\",\"Completed\":true}");
            Do(g, "click btPlay|wait 5|wait 2|click btOk|wait 2.5");
            // Skip is refused 120.5 s after btOk and accepted 2 s later.
            Assert.Contains("btSkip can't be clicked now", Do(g, "wait 118|click btSkip"));
            Do(g, "wait 2|click btSkip|wait 2.5|click btYes|wait 5");
            Assert.Contains("{\"Name\":\"memory1\",\"Completed\":true}", g.File("save.sav"));
            Assert.Contains("\"Gold\":10,", g.File("save.sav"));
            Do(g, "click btPlay|wait 5");
            Assert.Contains("== scene level ==", g.Look());
        }
    }
}

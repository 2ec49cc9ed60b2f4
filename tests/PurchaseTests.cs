/*
 * Runs the garden and level scenes with a save that is locked or unlocked. It checks the purchase
 * screen, the analytics and rating calls in Player.log, and the requests sent to a log server.
 * Start writes ten gold, preset message flags and ho1 as completed, so Play at level 11 reaches
 * the purchase screen. Unlocked reads the live save flag through the static Main. Posting runs in
 * real time, so WaitFor polls a file while nudging the game forward.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The purchase screen with the unpaid billing stand-in, analytics, rating and the logs.</summary>
    public class PurchaseTests
    {
        static GameRun Start(string scene, int level, bool unlocked, params string[] args)
        {
            // UnlockedGame goes in the second argument of Save, apart from the shared fields.
            var d = GameRun.Save("'Level':" + level + ",'Gold':10,'Messages':{'NeedSelectGameMode':false,'IntroGame':true,'garden1':true,'garden2':true,"
                + "'tutorial_1':true,'tutorial_objective1':true,'tutorial_objective2':true},'MinigameList':[{'Name':'ho1','Completed':true}]", ",'UnlockedGame':" + (unlocked ? "true" : "false"));
            // --scene and the scene name come first; extra arguments such as --debug follow.
            var all = new string[args.Length + 2];
            all[0] = "--scene"; all[1] = scene; args.CopyTo(all, 2);
            return new GameRun(d, all);
        }

        static bool Unlocked(GameRun g)
        {
            dynamic main = g.Static("Main", "main");
            return main.SaveData.UnlockedGame;
        }

        [Fact]
        public void UnpaidBuyFailsRestoreFindsNothingAndCloseGoesBackToTheGarden()
        {
            var g = Start("garden", 11, false);
            g.Do("wait 2", "click btPlay", "wait 2");
            Assert.Contains("btBuy", g.Look());
            Assert.Contains("UnityAnalytics.CustomEvent(PurchaseScreen, LevelNumber=11)", g.File("Player.log"));
            g.Do("click btBuy", "wait 0.5");
            Assert.Contains("Purchase failed.", g.Look());
            // The failure message clears within three seconds.
            g.Do("wait 3");
            Assert.DoesNotContain("Purchase failed.", g.Look());
            g.Do("click btAlreadyBought", "wait 0.5");
            Assert.Contains("No purchase to restore.", g.Look());
            g.Do("wait 3", "click btClose", "wait 2");
            var screen = g.Look();
            Assert.DoesNotContain("btBuy", screen);
            Assert.Contains("== scene garden ==", screen);
            // Closing without a purchase keeps the save locked.
            Assert.False(Unlocked(g));
        }

        [Fact]
        public void ABoughtUnlockOpensTheGameAndCloses()
        {
            var g = Start("garden", 11, false);
            // Sets a purchase count of 1 for unlockalllevels. The buy then succeeds, unlocks the
            // save and closes the screen.
            g.Call("Unibiller", "SetPurchaseCountForTest", "unlockalllevels", 1);
            g.Do("wait 2", "click btPlay", "wait 2", "click btBuy", "wait 2");
            Assert.True(Unlocked(g));
            Assert.DoesNotContain("btBuy", g.Look());
            Assert.Contains("UnityAnalytics.Transaction(unlockalllevels", g.File("Player.log"));
        }

        [Fact]
        public void ALevelReportsToAnalyticsAndRating()
        {
            var g = Start("level", 3, true, "--debug");
            // key n ends the level. The log then shows the start call, both level events and a
            // rating event.
            g.Do("wait 3", "key n", "wait 6");
            var log = g.File("Player.log");
            Assert.Contains("UnityAnalytics.StartSDK(", log);
            Assert.Contains("UnityAnalytics.CustomEvent(LevelStarted, LevelNumber=3)", log);
            Assert.Contains("UnityAnalytics.CustomEvent(LevelCompleted, LevelNumber=3)", log);
            Assert.Contains("UniRate.LogEvent(True)", log);
        }

        static string WaitFor(GameRun g, string path, string text)
        {
            string Read() { return File.Exists(path) ? File.ReadAllText(path) : ""; }
            // Runs up to 300 rounds of 0.02 s game time plus a 50 ms sleep, about 15 s of real
            // time. A missing file reads as empty. If the text never shows, the last read is
            // returned and the caller's assertion fails.
            for (int i = 0; i < 300 && !Read().Contains(text); i++) { g.Do("wait 0.02"); System.Threading.Thread.Sleep(50); }
            return Read();
        }

        [Fact]
        public void TheLogsReachTheLogServerAndAFailedPostIsPrinted()
        {
            // --log-server gets a file path, and the requests the game sends show up in it as
            // text.
            var server = Path.Combine(GameRun.NewData(), "log.txt");
            var g = Start("level", 3, true, "--debug", "--log-server", server);
            Assert.Contains("/LogGame.php?GameTime=0&PlayerName=Ann&Level=3&Gold=10&Message=StartGame", WaitFor(g, server, "StartGame"));
            g.Do("wait 3", "key n", "wait 1");
            Assert.Contains("/LogLevel.php?Level=3&TotalGold=", WaitFor(g, server, "LogLevel"));
            // An offline run prints the failed start post to Player.log, yet the level still
            // opens.
            var offline = GameRun.Offline(GameRun.Save("'Level':3"), "--scene", "level");
            Assert.Contains("There was an error posting the Start Game", WaitFor(offline, Path.Combine(offline.Data, "Player.log"), "error posting"));
            offline.Do("wait 3");
            Assert.Contains("== scene level ==", offline.Look());
        }
    }
}

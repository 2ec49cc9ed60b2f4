/*
 * Drives the garden scene through GameRun sessions built from prepared saves, so each test starts
 * mid-game with a chosen level, gold and set of seen messages. A session is created, fed command
 * strings through Do, and read back through Look and Screen for the on-screen text and through
 * File for the save and log files. A test that reuses a session's Data folder in a new GameRun
 * checks what the first session wrote to disk, such as bought items, seen messages and the chosen
 * player.
 */
using System.IO;
using Xunit;

namespace Tests
{
    /// <summary>The garden, its shop and the intro, from saves made to start mid-game.</summary>
    public class GardenTests
    {
        /// <summary>
        /// Marks the intro and the three garden messages as already seen so that no dialog covers
        /// the garden. Tests that want those dialogs to appear write their own Messages field
        /// instead.
        /// </summary>
        const string Told = "'Messages':{'IntroGame':true,'garden1':true,'garden2':true,'garden3':true}";

        /// <summary>Writes a save with one player (JSON fields, ' for ") and starts a run at the scene.</summary>
        static GameRun Run(string player, string scene = "garden", string data = null, string extra = "", params string[] args)
        {
            // When the caller passes its own arguments they replace the default scene pair
            // completely, so they must include "--scene" themselves.
            var g = new GameRun(GameRun.Save(player, extra, data), args.Length > 0 ? args : new[] { "--scene", scene });
            // Gives the scene two seconds to load before the test clicks anything.
            g.Do("wait 2");
            return g;
        }

        [Fact]
        public void FirstPlayShowsTheIntroPanelsThenTheGardenLaterPlaysGoStraightThere()
        {
            // A null data folder starts with no save, so the create-player and game-mode dialogs
            // come first.
            var g = new GameRun(null, "--scene", "mainmenu");
            g.Do("wait 2", "type edName Ann", "click btOk", "wait 1", "click btOk", "wait 2", "click btPlay", "wait 5");
            Assert.Contains("texts: intro1", g.Look());
            g.Do("wait 4");
            Assert.Contains("texts: intro2", g.Look());
            // The second intro panel and the wait that follows take this long before the garden's
            // welcome line appears.
            g.Do("wait 38");
            Assert.Contains("Welcome to the Queen's garden!", g.Look());
            // A new run on the same Data folder is the later play: with the intro now saved as
            // seen, Play goes straight to the garden.
            g = new GameRun(g.Data, "--scene", "mainmenu");
            g.Do("wait 2", "click btPlay", "wait 5");
            Assert.Contains("scene garden", g.Look());
        }

        [Fact]
        public void ClickingASpotShowsPricesAndBuyingPaysShowsUnlocksSavesAndLogs()
        {
            var data = GameRun.NewData();
            // The data folder is created first so the log-server file can sit inside it, where
            // g.File can read it as "log.txt".
            var g = Run("'Level':2,'Gold':500," + Told, null, data, "", "--scene", "garden", "--log-server", Path.Combine(data, "log.txt"));
            Assert.DoesNotContain("Tulips", g.Look());
            g.Do("click Spot1", "wait 1");
            // Spot 1 offers its three items at these prices; tulips are the 150 one, so 500 gold
            // becomes 350 after the purchase.
            Assert.Contains("100 | 150 | 200", g.Look());
            g.Do("click btTulips", "wait 1");
            var screen = g.Look();
            Assert.Contains("x 350", screen);
            Assert.Contains(" Tulips ", screen);
            // Buying at spot 1 unlocks the next spot, BuyItem2, which is saved unlocked with
            // nothing bought yet (index -1).
            Assert.Contains("{\"GardenSaveName\":\"BuyItem2\",\"BoughtItemIndex\":-1,\"Locked\":false}", g.File("save.sav"));
            Assert.Contains("\"Gold\":350", g.File("save.sav"));
            // The logged line can appear after the click has already returned, so the loop checks
            // the file up to 100 times at 50 ms, about five seconds, before asserting.
            for (int i = 0; i < 100 && !g.File("log.txt").Contains("Message=Tulips"); i++) System.Threading.Thread.Sleep(50);
            Assert.Contains("Gold=350&Message=Tulips", g.File("log.txt"));
        }

        [Fact]
        public void AnOptionThePlayerCantAffordBuysNothing()
        {
            // 120 gold is below the 150 tulip price but enough for roses at 100, which leave 20.
            var g = Run("'Level':2,'Gold':120," + Told);
            // BuyItem1 is clicked here instead of Spot1 and opens the same item dialog.
            g.Do("click BuyItem1", "wait 1", "click btTulips", "wait 1");
            var screen = g.Look();
            Assert.Contains("dialogs: Items1", screen);
            Assert.Contains("x 120", screen);
            Assert.DoesNotContain(" Tulips ", screen);
            g.Do("click btRoses", "wait 1");
            Assert.Contains("x 20", g.Look());
        }

        [Fact]
        public void SpotsUnlockOneAfterAnotherInStripOrder()
        {
            var g = Run("'Level':2,'Gold':1000," + Told);
            // Spot 2 is still locked, so clicking it opens no item dialog.
            g.Do("click Spot2", "wait 1");
            Assert.DoesNotContain("dialogs: Items2", g.Look());
            // Buying at spot 1 unlocks only spot 2, so spot 3 stays shut until spot 2 has been
            // bought.
            g.Do("click Spot1", "wait 1", "click btRoses", "wait 1", "click Spot3", "wait 1");
            Assert.DoesNotContain("dialogs: Items3", g.Look());
            g.Do("click Spot2", "wait 1");
            Assert.Contains("dialogs: Items2", g.Look());
        }

        [Fact]
        public void TheBoughtItemsComeBackOnTheNextVisit()
        {
            // Daisies cost 200, leaving 100 of the 300 gold after the round trip through the main
            // menu.
            var g = Run("'Level':2,'Gold':300," + Told);
            g.Do("click Spot1", "wait 1", "click btDaisies", "wait 1", "click btMenu", "wait 1", "click btMainMenu", "wait 5", "click btPlay", "wait 5");
            var screen = g.Look();
            Assert.Contains("scene garden", screen);
            Assert.Contains(" Daisies ", screen);
            Assert.Contains("x 100", screen);
            g.Do("click Spot2", "wait 1");
            Assert.Contains("dialogs: Items2", g.Look());
        }

        [Fact]
        public void TheStripScrollsWithItsArrowsAndToAClickedSpot()
        {
            var g = Run("'Level':2," + Told);
            // At the start of the strip there is nothing to the left, so the left arrow is hidden.
            Assert.DoesNotContain("btLeft", g.Look());
            g.Do("click btRight", "click btRight");
            var screen = g.Look();
            Assert.Contains("btLeft", screen);
            Assert.DoesNotContain("BuyItem2", screen);
            Assert.Contains("BuyItem5", screen);
            // Clicking a spot outside the visible part scrolls the strip until that spot is shown.
            g.Do("click btLeft", "click Spot7");
            screen = g.Look();
            Assert.DoesNotContain("BuyItem5", screen);
            Assert.Contains("BuyItem7", screen);
        }

        [Fact]
        public void JackAndTheKingSpeakInTheCodesOrderOnceEach()
        {
            // Only the intro is marked seen, so the garden messages play in turn: the welcome,
            // then the gold hint, then the king after the first purchase.
            var g = Run("'Level':2,'Gold':100,'Messages':{'IntroGame':true}");
            Assert.Contains("Welcome to the Queen's garden!", g.Look());
            g.Do("click btOk", "wait 1.5");
            Assert.Contains("Now use your gold", g.Look());
            g.Do("click btOk", "wait 2", "click Spot1", "wait 1", "click btRoses", "wait 4");
            Assert.Contains("dialogs: formKing", g.Look());
            // The king's line includes the player's name from the save.
            Assert.Contains("Splendid, Ann!", g.Screen);
            // A new run on the same data shows that each message was saved as seen and does not
            // play again.
            g = new GameRun(g.Data, "--scene", "garden");
            g.Do("wait 4");
            Assert.DoesNotContain("dialogs", g.Look());
        }

        [Fact]
        public void PlayGoesToTheNextLevelTheDueMiniGameOrThePurchaseScreen()
        {
            // Level 2 with no minigame due leads to the next match-3 level.
            var g = Run("'Level':2," + Told);
            g.Do("click btPlay", "wait 5");
            Assert.Contains("== scene level", g.Look());
            // At level 13 with "ho1" already completed, the next due minigame is memory1.
            g = Run("'Level':13,'MinigameList':[{'Name':'ho1','Completed':true}]," + Told);
            g.Do("click btPlay", "wait 5");
            Assert.Contains("== scene memory1", g.Look());
            // The extra text goes into the save outside the player fields; with the game not
            // unlocked, level 11 stops at the purchase screen.
            g = Run("'Level':11," + Told, extra: ",'UnlockedGame':false");
            g.Do("click btPlay", "wait 2");
            Assert.Contains("btBuy", g.Look());
        }

        [Fact]
        public void Level101ShowsTheThreeEndingsThenPlayOpensFreePlay()
        {
            // Level 101 triggers the three ending messages, one after each OK.
            var g = Run("'Level':101," + Told);
            g.Do("wait 1");
            Assert.Contains("Ann, you did it!", g.Look());
            g.Do("click btOk", "wait 3");
            Assert.Contains("Thank you, Ann!", g.Look());
            g.Do("click btOk", "wait 3");
            Assert.Contains("play all the levels again", g.Look());
            // One Prior and two Next clicks set the free-play selector to level 3 before Start.
            g.Do("click btOk", "wait 2", "click btPlay", "wait 1", "click btPrior", "click btNext", "click btNext", "wait 0.1");
            Assert.Contains("dialogs: formFreePlay", g.Look());
            Assert.Contains("Level 3 | 3", g.Screen);
            g.Do("click btStart", "wait 5");
            Assert.Contains("== scene level", g.Look());
        }

        [Fact]
        public void FreePlayPastLevel100StartsAtLevel1()
        {
            // With all three endings already seen, Play opens free play at once, and past level
            // 100 it starts from level 1.
            var g = Run("'Level':101,'Messages':{'IntroGame':true,'garden1':true,'garden2':true,'garden3':true,'Ending1':true,'Ending2':true,'Ending3':true}");
            g.Do("click btPlay", "wait 1");
            Assert.Contains("Level 1 | 1", g.Look());
            g.Do("click btStart", "wait 5");
            Assert.Contains("texts: Level 1 |", g.Look());
            Assert.Contains("objectives: token1 12 left", g.Screen);
        }

        [Fact]
        public void TheMenuOpensOptionsAndLeadsBackToTheMainMenu()
        {
            var g = Run("'Level':2," + Told);
            g.Do("click btMenu", "wait 1", "click btOptions", "wait 1");
            // Options opens as a clone on top of the menu, so both dialogs are listed.
            Assert.Contains("dialogs: formOptions(Clone), formMenu", g.Look());
            g.Do("click btCancel", "wait 1.5", "click btMainMenu", "wait 5");
            Assert.Contains("Welcome, Ann!", g.Look());
        }

        [Fact]
        public void TheQueensBubbleLinesFollowTheRoadAndThePond()
        {
            // Two bought items, the first option at BuyItem5 and the second at BuyItem7, give the
            // Queen her road and pond lines.
            var g = Run("'Level':30," + Told + ",'GardenSaveList':[{'GardenSaveName':'BuyItem5','BoughtItemIndex':0,'Locked':false},{'GardenSaveName':'BuyItem7','BoughtItemIndex':1,'Locked':false}]");
            g.Do("click Queen", "wait 2");
            Assert.Contains("What a lovely road!", g.Look());
            // The waits let each bubble close before the next click, so every click shows a fresh
            // line.
            g.Do("wait 8", "click Queen", "wait 2");
            Assert.Contains("Now I can walk in my garden.", g.Look());
            g.Do("wait 8", "click Queen", "wait 10", "click Queen", "wait 2");
            Assert.Contains("I love the pond!", g.Look());
        }
    }
}

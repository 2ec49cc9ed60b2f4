/*
 * Drives the game from its first start up to the main menu and checks the dialogs met on the way:
 * player creation and choice, game mode, options, credits and quit. Each test opens a GameRun,
 * usually straight at the mainmenu scene, and walks through it with click, type, key, slide and
 * wait commands. The results are read from the screen text, from save.sav, and from a second run
 * on the same Data folder to prove what was kept.
 */
using Xunit;

namespace Tests
{
    /// <summary>The jobs up to the main menu: start, players, game mode, options, credits, save, quit.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Creates the named player with the first OK and accepts the default game mode with the
        /// second, so the main menu is free to use.
        /// </summary>
        static GameRun WithPlayer(string name, string data = null)
        {
            var g = new GameRun(data, "--scene", "mainmenu");
            // Without the waits, the next click could reach a dialog that has not opened yet.
            g.Do("wait 2", "type edName " + name, "click btOk", "wait 1", "click btOk", "wait 1");
            return g;
        }

        [Fact]
        public void FirstStartGoesThroughLoadingToTheCreatePlayerDialogThatCantBeCancelledNorClickedPast()
        {
            // With no arguments the run starts at the first scene, which passes through loading
            // before the menu.
            var g = new GameRun();
            g.Do("wait 6");
            Assert.Contains("scene loading", g.Look());
            g.Do("wait 5");
            Assert.Contains("Click to continue", g.Look());
            g.Do("click", "wait 3");
            var screen = g.Look();
            Assert.Contains("scene mainmenu", screen);
            Assert.Contains("dialogs: formCreatePlayer", screen);
            Assert.Contains("clickable: edName btOk\n", screen);
            // The Do output reports that the dialog covers the button, and the following Look must
            // match the earlier screen exactly.
            Assert.Contains("btPlay is covered by formCreatePlayer", g.Do("click btPlay", "wait 1"));
            Assert.Equal(screen, g.Look());
            // Player.log is checked so that an exception logged along the way also fails the test.
            Assert.DoesNotContain("Exception", g.File("Player.log"));
        }

        [Fact]
        public void CreatePlayerChecksTheNameAndOpensTheGameMode()
        {
            var g = new GameRun(null, "--scene", "mainmenu");
            g.Do("wait 2", "click btOk", "wait 1");
            Assert.Contains("Please enter a name.", g.Look());
            // The error dialog's OK is addressed through its path. The name "Bo b!" is saved as
            // "Bob", so the space and "!" are dropped, and Return works like OK.
            g.Do("wait 0.5", "click formError/btOk", "wait 1", "type edName Bo b!", "key return", "wait 1");
            Assert.Contains("dialogs: formGameMode", g.Look());
            Assert.Contains("Welcome, Bob!", g.Screen);
            Assert.Contains("\"Name\":\"Bob\"", g.File("save.sav"));
            // Creating a second player with the same name is refused.
            g.Do("click btOk", "wait 1", "click btChangePlayer", "wait 1", "click btNew", "wait 1", "type edName Bob", "click btOk", "wait 1");
            Assert.Contains("This player already exists.", g.Look());
        }

        [Fact]
        public void PlayersAreListedSelectedAndDeleted()
        {
            var g = WithPlayer("Ann");
            g.Do("click btChangePlayer", "wait 1", "click btNew", "wait 1", "type edName Bob", "click btOk", "wait 1", "click btOk", "wait 1");
            Assert.Contains("Welcome, Bob!", g.Look());
            g.Do("click btChangePlayer", "wait 1", "click Player1", "click btOk", "wait 1");
            Assert.Contains("Welcome, Ann!", g.Look());
            g.Do("click btChangePlayer", "wait 1", "click Player2", "click btDelete", "wait 1");
            Assert.Contains("Delete player Bob?", g.Look());
            g.Do("click btYes", "wait 1");
            var screen = g.Look();
            Assert.DoesNotContain("| Bob", screen);
            Assert.DoesNotContain("btDelete", screen);
        }

        [Fact]
        public void GameModeOkKeepsAndCancelRestoresButANewPlayerCantCancel()
        {
            var g = new GameRun(null, "--scene", "mainmenu");
            g.Do("wait 2", "type edName Ann", "click btOk", "wait 1");
            // A player who has just been created cannot cancel the game-mode choice.
            Assert.Contains("btCancel can't be clicked now", g.Do("click btCancel"));
            g.Do("click challenge", "click btOk", "wait 1");
            Assert.Contains("\"GameMode\":2", g.File("save.sav"));
            // Cancel throws away the timed choice, so the mode stays Challenge.
            g.Do("click btOptions", "wait 1", "click btGameMode", "wait 1", "click timed", "click btCancel", "wait 1");
            Assert.Contains("Challenge", g.Look());
        }

        [Fact]
        public void OptionsCancelRestoresAndOkSaves()
        {
            var g = WithPlayer("Ann");
            g.Do("click btOptions", "wait 1", "click French", "wait 0.1");
            Assert.Contains("Bienvenue, Ann !", g.Look());
            // The language change shows at once; Cancel undoes it together with the help, music
            // and full-screen changes.
            g.Do("click cbShowHelp", "slide MusicVolume 0.2", "click cbFullScreen", "click btCancel", "wait 3");
            Assert.Contains("Welcome, Ann!", g.Look());
            Assert.True((bool)g.Static("UnityEngine.Screen", "fullScreen"));
            g.Do("click btOptions", "wait 1", "click German", "click cbShowHelp", "slide SfxSliderButton 0.3", "click cbFullScreen", "click cbCustomCursor", "click btOk", "wait 1");
            var save = g.File("save.sav");
            // The cancelled 0.2 music slide leaves music at 0.7, while the sfx slide to 0.3 and
            // the two unticked boxes are saved by OK.
            Assert.Contains("\"CustomCursor\":false,\"FullScreen\":false,\"MusicVolume\":0.7,\"SfxVolume\":0.3", save);
            Assert.Contains("\"GameLanguage\":\"German (Standard)\"", save);
            Assert.Contains("\"ShowHelp\":false", save);
        }

        [Fact]
        public void CreditsShowTheVersionAndAClickGoesBack()
        {
            var g = WithPlayer("Ann");
            g.Do("click btOptions", "wait 1", "click btCredits", "wait 4");
            Assert.Contains("Version 1.10", g.Look());
            g.Do("click", "wait 4");
            Assert.Contains("scene mainmenu", g.Look());
        }

        [Fact]
        public void TheSaveComesBackOnTheNextStart()
        {
            var g = WithPlayer("Ann");
            // The language chosen here must still apply when a new run loads the same save.
            g.Do("click btOptions", "wait 1", "click Portuguese", "click btOk", "wait 1");
            var again = new GameRun(g.Data, "--scene", "mainmenu");
            again.Do("wait 1");
            var screen = again.Look();
            Assert.Contains("Bem-vindo(a), Ann!", screen);
            Assert.DoesNotContain("dialogs", screen);
        }

        [Fact]
        public void QuitAsksAndYesEndsKeepingThePlayerChosenAndTheOneDeletedSinceTheLastSave()
        {
            var g = WithPlayer("Ann");
            // Creates Bob, switches back to Ann, deletes Bob and closes the player dialog, so the
            // save must hold Ann as current and Bob as gone.
            g.Do("click btChangePlayer", "wait 1", "click btNew", "wait 1", "type edName Bob", "click btOk", "wait 1", "click btOk", "wait 1",
                "click btChangePlayer", "wait 1", "click Player1", "click btOk", "wait 1",
                "click btChangePlayer", "wait 1", "click Player2", "click btDelete", "wait 1", "click btYes", "wait 1", "click btOk", "wait 1");
            // No closes the quit dialog and the game keeps running.
            g.Do("click btQuit", "wait 1", "click btNo", "wait 1");
            Assert.False(g.Ended);
            g.Do("click btQuit", "wait 1", "click btYes");
            Assert.True(g.Ended);
            var again = new GameRun(g.Data, "--scene", "mainmenu");
            again.Do("wait 2", "click btChangePlayer", "wait 1");
            // The new run lists only Ann, which shows that both the selection and the deletion
            // were written before the game ended.
            Assert.Contains("texts: Welcome, Ann! | Ann\n", again.Look());
        }
    }
}

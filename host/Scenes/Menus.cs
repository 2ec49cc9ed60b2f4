// Builders for the scenes splash, loading, mainmenu and credits, and the prefabs Main loads at start.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Registers builders by name for the splash, loading, mainmenu and credits scenes and for
        /// six prefabs. Each builder creates GameObjects with the shared helpers, adds the game's
        /// own components to them and fills those components' fields with the children it just
        /// made, so the game scripts find their references already set. One options builder serves
        /// both the desktop and mobile forms through a flag. The form prefabs end with their root
        /// deactivated.
        /// </summary>
        static partial void RegisterMenus()
        {
            Prefab("prefab_soundmanager", () => Go("SoundManager"));
            Prefab("Cursor", () =>
            {
                var go = Go("Cursor");
                Add<tk2dSprite>(go).SetSprite("cursor");
                Add<GameCursor>(go);
                return go;
            });
            Prefab("prefab_loading", LoadingPrefab);
            // Both option forms share one builder; the flag decides whether the desktop-only
            // toggles are made.
            Prefab("formOptions", () => Options("formOptions", true));
            Prefab("formOptionsMobile", () => Options("formOptionsMobile", false));
            Prefab("Prefabs/formGameMode", GameModePrefab);

            Scene("splash", () =>
            {
                MainObject(); MainCamera();
                var s = Add<splash>(Go("splash"));
                s.SplashSprites = Add<SpriteRenderer>(Go("SplashSprites"));
                // The splash fader is made with no parent, at the scene root rather than under the
                // splash object.
                s.Black = Fader("Black", null, false);
            });

            Scene("loading", () =>
            {
                MainObject(); MainCamera();
                var l = Add<LoadingScreen>(Go("LoadingScreen"));
                // The loading background is its own child so the script can reach it as
                // MainObject; the bk_loading sprite is then put under it.
                l.MainObject = Go("Background", l.gameObject, 0, 0, false);
                Sprite("bk_loading", l.MainObject);
                l.label = Text("label", l.gameObject, "", 0, -200);
                l.labelcontinue = Text("labelcontinue", l.gameObject, "Click to continue", 0, -200);
                // The continue label starts hidden, and both labels sit at y -200.
                l.labelcontinue.gameObject.SetActive(false);
                l.Progress = Add<tk2dSlicedSprite>(Go("Progress", l.gameObject, 0, -150));
                l.Black = Fader("Black", l.gameObject, false);
            });

            Scene("mainmenu", MainMenuScene);

            Scene("credits", () =>
            {
                MainObject(); MainCamera();
                var c = Add<Credits>(Go("Credits"));
                c.MinY = -600; c.MaxY = 1000; c.CreditsTime = 30;
                c.Scroll = Go("Scroll", c.gameObject);
                Sprite("credits", c.Scroll);
                // The version label is a child of Scroll, so it moves with the credits sprite.
                c.LabelVersion = Text("LabelVersion", c.Scroll);
            });
        }

        static GameObject LoadingPrefab()
        {
            var root = Go("prefab_loading");
            var l = Add<Loading>(root);
            // Sprite returns a component, so the field takes its gameObject.
            l.Background = Sprite("Background", root, "bk_loading").gameObject;
            // The same Black fader is stored twice: once as the fader component and once, on the
            // next line, as its GameObject.
            l.SpriteFadeInOutBlack = Fader("Black", root);
            l.Black = l.SpriteFadeInOutBlack.gameObject;
            l.SpriteFadeInOutLogo = Fader("Logo", root);
            l.SnowParticle = Add<ParticleSystem>(Go("Snow", root));
            l.label = Text("label", root, "", 0, -300);
            return root;
        }

        static GameObject Options(string name, bool desktop)
        {
            var root = Go(name);
            // The Black backdrop starts fully transparent (alpha 0).
            Sprite("Black", root, "black").color = new Color(0, 0, 0, 0);
            var o = Add<interfaceOptions>(root);
            o.MusicVolume = Add<tk2dUIScrollbar>(Go("MusicVolume", root, 0, 100));
            o.SfxSliderButton = Button("SfxSliderButton", root, null, null, 0, 50);
            // The SFX scrollbar is added onto the SfxSliderButton object itself, so the button and
            // the slider are one GameObject.
            o.SFXVolume = Add<tk2dUIScrollbar>(o.SfxSliderButton.gameObject);
            // Only the desktop form gets the full-screen and custom-cursor toggles; in
            // formOptionsMobile those two fields are left unassigned.
            if (desktop)
            {
                o.cbFullScreen = (tk2dUIToggleControl)Toggle<tk2dUIToggleControl>("cbFullScreen", root, -100, 0);
                o.cbCustomCursor = (tk2dUIToggleControl)Toggle<tk2dUIToggleControl>("cbCustomCursor", root, -100, -50);
            }
            o.cbShowHelp = (tk2dUIToggleControl)Toggle<tk2dUIToggleControl>("cbShowHelp", root, -100, -100);
            // The game-mode label lives on the btGameMode button, which sends ChangeGameMode to
            // the form root.
            o.labelGameMode = Text("labelGameMode", Button("btGameMode", root, root, "ChangeGameMode", 100, 0).gameObject);
            o.GameResolution = Text("GameResolution", root, "", 0, 200);
            o.GameResolution.gameObject.SetActive(false);
            var languages = Go("GroupLanguage", root, 0, -150);
            var buttons = new tk2dUIToggleButton[4];
            string[] methods = { "English", "French", "German", "Portuguese" };
            // Each language toggle sends a message named after its language to the form root. Each
            // is offset by i * 50, so English, French, German and Portuguese sit at 0, 50, 100 and
            // 150.
            for (int i = 0; i < 4; i++)
            {
                buttons[i] = Toggle<tk2dUIToggleButton>(methods[i], languages, i * 50);
                buttons[i].uiItem.sendMessageTarget = root;
                buttons[i].uiItem.SendMessageOnClickMethodName = methods[i];
            }
            o.GroupLanguage = Group(languages, null, null, buttons);
            o.btCredits = Button("btCredits", root, null, null, -100, -200);
            o.btOk = Button("btOk", root, null, null, 0, -250);
            // The cancel button is not kept in a field; it passes null for the method name and
            // gives a separate name as its last argument.
            Button("btCancel", root, root, null, 100, -250, "btCancel_OnReleaseUIItem");
            root.SetActive(false);
            return root;
        }

        static GameObject GameModePrefab()
        {
            var root = Go("formGameMode");
            Sprite("Black", root, "black").color = new Color(0, 0, 0, 0);
            var f = Add<formGameMode>(root);
            var group = Go("GameModeGroup", root);
            // The three mode toggles, untimed, timed and challenge, are offset -100, 0 and 100 and
            // grouped with root and GameModeChange.
            f.GameModeGroup = Group(group, root, "GameModeChange",
                Toggle<tk2dUIToggleButton>("untimed", group, -100), Toggle<tk2dUIToggleButton>("timed", group), Toggle<tk2dUIToggleButton>("challenge", group, 100));
            // Unlike btCancel, btOk is not stored on the form; it only sends Ok to root.
            Button("btOk", root, root, "Ok", -100, -200);
            f.btCancel = HoverButton("btCancel", root, root, "Cancel", 100, -200);
            root.SetActive(false);
            return root;
        }

        static void MainMenuScene()
        {
            MainObject(); MainCamera();
            var menuGo = Go("MainMenu");
            var m = Add<MainMenu>(menuGo);
            Sprite("bk_mainmenu", menuGo);
            m.edWelcome = Text("edWelcome", menuGo, "", 0, 300);
            // Play, Options, Quit, Unlock and VisitUs are each sent to the MainMenu object;
            // btChangePlayer gets no target here.
            m.btPlay = Button("btPlay", menuGo, menuGo, "Play", 0, 100);
            m.btChangePlayer = Button("btChangePlayer", menuGo, null, null, 0, 250);
            m.btOptions = Button("btOptions", menuGo, menuGo, "Options", 0, 0);
            m.btQuit = Button("btQuit", menuGo, menuGo, "Quit", 0, -100);
            m.btUnlock = Button("btUnlock", menuGo, menuGo, "Unlock", 300, -100).gameObject;
            m.btMoreGames = Button("btMoreGames", menuGo, menuGo, "VisitUs", 300, -200).gameObject;
            // The fader sits at the scene root, outside menuGo.
            m.Black = Fader("Black", null, false);

            // create player
            m.formCreatePlayer = Dialog("formCreatePlayer");
            var create = Add<interfaceCreatePlayer>(m.formCreatePlayer);
            Text("title", m.formCreatePlayer, "", 0, 100);
            create.edName = Add<tk2dUITextInput>(Go("edName", m.formCreatePlayer));
            // The text input gets a collider because the host's click command refuses any object
            // without an enabled one.
            Collider(create.edName.gameObject);
            create.edName.sendMessageTarget = m.formCreatePlayer;
            // Each text change is sent as OnTextChanged to the create-player form.
            create.edName.SendMessageOnTextChangeMethodName = "OnTextChanged";
            create.btOk = Button("btOk", m.formCreatePlayer, null, null, -100, -100);
            create.btCancel = HoverButton("btCancel", m.formCreatePlayer, null, null, 100, -100);
            // The cancel button closes formCreatePlayer, and the same object is also handed to
            // MainMenu as btCancelCreatePlayer.
            Add<CloseDialogIfClicked>(create.btCancel.gameObject).Dialog = m.formCreatePlayer;
            m.btCancelCreatePlayer = create.btCancel.gameObject;

            // error message
            var error = Dialog("formError");
            m.formError = Add<formError>(error);
            m.formError.message = Text("message", error);
            CloseButton("btOk", error, error, 0, -100);

            // players
            m.formPlayers = Dialog("formPlayers");
            var players = Add<MainMenu_Players>(m.formPlayers);
            var slots = new tk2dUIToggleButton[4];
            for (int i = 0; i < 4; i++)
            {
                // Slots are named Player1 to Player4 and step down by 60: y 150, 90, 30 and -30.
                slots[i] = Toggle<tk2dUIToggleButton>("Player" + (i + 1), m.formPlayers, 0, 150 - i * 60);
                // DestroyImmediate removes the toggle's sprite at once, so the slot shows a
                // TextMeshPro text in its place.
                Object.DestroyImmediate(slots[i].GetComponent<tk2dSprite>());
                Add<TMPro.TextMeshPro>(slots[i].gameObject);
            }
            players.listPlayers = Group(m.formPlayers, null, null, slots);
            players.btOk = HoverButton("btOk", m.formPlayers, null, null, -150, -150);
            players.btNew = HoverButton("btNew", m.formPlayers, null, null, 0, -150);
            players.btDelete = HoverButton("btDelete", m.formPlayers, null, null, 150, -150);
            players.dialogDeletePlayer = Dialog("formDeletePlayer");
            Add<formDeletePlayer>(players.dialogDeletePlayer);
            players.deleteplayertext = Text("deleteplayertext", players.dialogDeletePlayer);
            // Yes sends DeletePlayerOk to the delete dialog itself, where formDeletePlayer sits;
            // No just closes it.
            Button("btYes", players.dialogDeletePlayer, players.dialogDeletePlayer, "DeletePlayerOk", -100, -100);
            CloseButton("btNo", players.dialogDeletePlayer, players.dialogDeletePlayer, 100, -100);

            // quit
            m.formQuitGame = Dialog("formQuitGame");
            Text("question", m.formQuitGame, "", 0, 50);
            // Here Yes sends QuitOk to the MainMenu object, not to the dialog, while No closes the
            // dialog.
            Button("btYes", m.formQuitGame, menuGo, "QuitOk", -100, -100);
            CloseButton("btNo", m.formQuitGame, m.formQuitGame, 100, -100);
        }
    }
}

// Builders for the level scene (board, HUD, power bars, dialogs, tutorial) and the prefabs it spawns (pool BoardItems, objectives, backgrounds).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Registers the level scene and, by name, each prefab it spawns: tabs, tokens, particles,
        /// the powers, objective widgets and backgrounds.
        /// </summary>
        static partial void RegisterLevel()
        {
            Scene("level", LevelScene);
            Prefab("Tab", TabPrefab);
            Prefab("Token", TokenPrefab);
            Prefab("TokenParticle", () => { var go = Go("TokenParticle"); Add<ParticleSystem>(go); Add<TokenParticle>(go); return go; });
            Prefab("PowerUpSprite", () => { var go = Go("PowerUpSprite"); Add<ParticleSystem>(go); Add<PowerUpSprite>(go); return go; });
            Prefab("Power1", () =>
            {
                var go = Sprite("Power1", null, "gopher").gameObject;
                // The gopher's 20 by 20 collider is a trigger.
                Collider(go, 20, 20).isTrigger = true;
                Add<Power1>(go);
                return go;
            });
            Prefab("Power2", () => { var go = Go("Power2"); Add<Power2>(go).bird = Sprite("bird", go, "bird"); return go; });
            Prefab("Power3", () => { var go = Sprite("Power3", null, "lightning").gameObject; Add<Power3>(go); return go; });
            Prefab("Power4", () => { var go = Sprite("Power4", null, "hammer").gameObject; Add<HammerUse>(go); return go; });
            Prefab("particle_power1", () => { var go = Go("particle_power1"); Add<ParticleSystem>(go); return go; });
            // The dragon's ParticleSystem sits on its own object and is also held as Fire.
            Prefab("Power_Dragon", () => { var go = Go("Power_Dragon"); Add<Power_Dragon>(go).Fire = Add<ParticleSystem>(go); return go; });
            Prefab("Prefabs/LevelObjective", () =>
            {
                var go = Go("LevelObjective");
                var o = Add<LevelObjective>(go);
                // The widget has a sprite, a count label 40 units to the right, and a check mark
                // at the same spot that starts hidden.
                o.ObjectiveSprite = Sprite("ObjectiveSprite", go);
                o.label = Text("label", go, "", 40, 0);
                o.Completed = Sprite("Completed", go, "check", 40, 0).gameObject;
                o.Completed.SetActive(false);
                return go;
            });
            for (int i = 1; i <= 20; i++)
            {
                // bk is declared inside the loop, so each lambda keeps its own name. Reading i
                // inside the lambda instead would give every background the value i has after the
                // loop, 21.
                string bk = "bk" + i;
                Prefab("Prefabs/Backgrounds/" + bk, () => Sprite(bk, null, bk).gameObject);
            }
        }

        static GameObject TabPrefab()
        {
            var go = Go("Tab");
            // The tab's collider is a square of BoardTab.Tamanho, with one child sprite per
            // border, quina, special and ice field.
            Collider(go, BoardTab.Tamanho, BoardTab.Tamanho);
            var t = Add<BoardTab>(go);
            t.TabSprite = Sprite("TabSprite", go, "tab");
            t.border1Sprite = Sprite("border1Sprite", go);
            t.border2Sprite = Sprite("border2Sprite", go);
            t.quina1Sprite = Sprite("quina1Sprite", go);
            t.quina2Sprite = Sprite("quina2Sprite", go);
            t.quina3Sprite = Sprite("quina3Sprite", go);
            t.quina4Sprite = Sprite("quina4Sprite", go);
            t.SpecialSprite = Sprite("SpecialSprite", go);
            t.IceSprite = Sprite("IceSprite", go);
            return go;
        }

        static GameObject TokenPrefab()
        {
            var go = Go("Token");
            // Tokens take a fixed 60 by 60 collider.
            Collider(go, 60, 60);
            var t = Add<Token>(go);
            t.Sprite = Sprite("Sprite", go);
            t.SpecialSprite = Sprite("SpecialSprite", go);
            t.PresoSprite = Sprite("PresoSprite", go);
            return go;
        }

        static void LevelScene()
        {
            MainObject(); MainCamera();
            LogObject();

            // the board comes before Level: its Start empties the token list that Level's Start fills
            var board = BoardObject();
            var bGo = board.gameObject;

            var lGo = Go("Level");
            var level = Add<Level>(lGo);
            level.btBackToEditor = Button("btBackToEditor", lGo, lGo, "BackToEditor", 450, 320).gameObject;

            // HUD
            var liGo = Go("LevelInterface");
            var li = Add<LevelInterface>(liGo);
            // The HUD renders through its own camera.
            var cam = Go("CameraInterface", liGo);
            Add<Camera>(cam);
            li.CameraInterface = Add<tk2dCamera>(cam);

            li.topBar = Go("topBar", liGo, 0, 330);
            li.labelLevel = Text("labelLevel", li.topBar);
            Button("btMenu", li.topBar, liGo, "Menu", 450, 0);

            li.leftBar = Go("leftBar", liGo, -420, 0);
            // LevelObjectives sits under leftBar; BoardView reads it through
            // LevelObjectives.instance.
            Add<LevelObjectives>(Go("LevelObjectives", li.leftBar, 325, 200));
            // Power bars are stacked 80 units apart from y 60 to y -180, and BoardView.PowerIcon
            // returns these four objects.
            li.Power1 = PowerBarObject(li.leftBar, 1, 60);
            li.Power2 = PowerBarObject(li.leftBar, 2, -20);
            li.Power3 = PowerBarObject(li.leftBar, 3, -100);
            li.Power4 = PowerBarObject(li.leftBar, 4, -180);
            // The shuffle button sends ShuffleUse to the HUD and carries the clipped shuffle
            // sprite as a child.
            var shuffle = Button("btShuffle", li.leftBar, liGo, "ShuffleUse", 0, -260);
            li.Shuffle = Add<tk2dClippedSprite>(Go("Shuffle", shuffle.gameObject));
            li.Shuffle.SetSprite("shuffle");
            // The rotate buttons send to the board object, not the HUD.
            Button("btRotateLeft", li.leftBar, bGo, "RotateLeft", -40, -330);
            Button("btRotateRight", li.leftBar, bGo, "RotateRight", 40, -330);

            li.intefaceMovements = Go("intefaceMovements", liGo, 420, 200);
            var moves = Add<interfaceMovements>(li.intefaceMovements);
            moves.radial = Add<tk2dRadialSprite>(Go("radial", li.intefaceMovements));
            moves.radial2 = Add<tk2dRadialSprite>(Go("radial2", li.intefaceMovements));
            Add<Glow>(moves.radial2.gameObject);
            li.MovementsLeft = Go("MovementsLeft", li.intefaceMovements);
            // The same label is held by both the HUD and the moves component.
            li.MovementsLeftLabel = moves.labelMoviments = Text("labelMoviments", li.MovementsLeft);

            li.interfaceTime = Go("interfaceTime", liGo, 420, 100);
            li.TimeLeft = Go("TimeLeft", li.interfaceTime);
            li.TimeLeftLabel = Text("TimeLeftLabel", li.TimeLeft);

            li.interfaceGold = Go("interfaceGold", liGo, 420, 0);
            Add<PlayerLabel>(Text("labelGold", li.interfaceGold).gameObject).Info = PlayerLabelInfo.Gold;

            // The hint arrow is built at the root and inactive; BoardView reports it only while it
            // is active.
            var arrow = Go("HintArrow", null, 0, 0, false);
            li.HintArrow = Add<HintArrow>(arrow);
            li.HintArrow.Arrow = Add<tk2dSprite>(arrow);
            li.HintArrow.Arrow.SetSprite("arrow");

            // dialogs
            li.formMenu = Dialog("formMenu");
            Add<formMenu>(li.formMenu).btOptions = Button("btOptions", li.formMenu, null, null, 0, 150);
            Button("btRestart", li.formMenu, liGo, "RestartLevel", 0, 50);
            Button("btGarden", li.formMenu, liGo, "BackToGarden", 0, -50);
            Button("btBack", li.formMenu, liGo, "Back", 0, -150);

            li.formLevelCompleted = Dialog("formLevelCompleted");
            var done = Add<formLevelCompleted>(li.formLevelCompleted);
            var d = li.formLevelCompleted;
            done.labelTitle = Text("labelTitle", d, "", 0, 250);
            done.lbTime = Text("lbTime", d, "", -100, 150);
            done.lbTimeLimit = Text("lbTimeLimit", d, "", 50, 150);
            done.labelTimeGold = Text("labelTimeGold", d, "", 200, 150);
            done.lbMoviments = Text("lbMoviments", d, "", -100, 100);
            done.lbMovimentsLimit = Text("lbMovimentsLimit", d, "", 50, 100);
            done.labelMovementsGold = Text("labelMovementsGold", d, "", 200, 100);
            // Four objective slots, 100 apart from x -150, each starting inactive.
            done.Objectives = new ObjectiveCompleted[4];
            for (int i = 0; i < 4; i++)
            {
                var o = done.Objectives[i] = Add<ObjectiveCompleted>(Go("Objective" + (i + 1), d, -150 + i * 100, 0, false));
                o.spriteObjective = Sprite("spriteObjective", o.gameObject);
                o.labelQtde = Text("labelQtde", o.gameObject, "", 0, -40);
            }
            done.lbLevelGold = Text("lbLevelGold", d, "", 0, -150);
            // Continue sends BackToEditor to the Level object, as the top-right button does.
            done.btContinue = Button("btContinue", d, lGo, "BackToEditor", 0, -250).gameObject;

            // Both limit dialogs get identical retry and garden buttons that send to the HUD.
            li.formNoMovesLeft = LimitDialog("formNoMovesLeft", liGo);
            li.formTimeOver = LimitDialog("formTimeOver", liGo);

            var helpGo = Dialog("formHelp");
            var help = Add<formHelp>(helpGo);
            help.labelHelp = Text("labelHelp", helpGo, "", 0, 150);
            help.ArrowTaskBar = Fader("ArrowTaskBar", helpGo, false);
            help.ArrowShuffle = Fader("ArrowShuffle", helpGo, false);
            help.ArrowRotate = Fader("ArrowRotate", helpGo, false);
            help.ArrowTimer = Fader("ArrowTimer", helpGo, false);
            // The help dialog's checkbox starts on and sends HelpToggle to the help dialog itself.
            HelpCheckbox("cbShowHelp", helpGo, helpGo, "HelpToggle").IsOn = true;
            Button("btClose", helpGo, helpGo, "CloseHelpVideo", 0, -200);
            // The top-bar help button calls Show with an empty string through its OnClick event
            // rather than by message.
            Button("btHelp", li.topBar, null, null, 350, 0).OnClick += () => help.Show(string.Empty);

            // first-time tutorial messages
            var tGo = Go("LevelTutorial");
            var tut = Add<LevelTutorial>(tGo);
            tut.formTutorial = Dialog("formTutorial");
            tut.labelTutorial = TutorialBalloon(tut.formTutorial);
            // Both tutorial forms' checkboxes send ChangeShowHelp to the HUD, while their OK
            // buttons send CloseTutorial to the tutorial object.
            tut.cbShowHelp = HelpCheckbox("cbShowHelp", tut.formTutorial, liGo, "ChangeShowHelp");
            Button("btOk", tut.formTutorial, tGo, "CloseTutorial", 200, -150);
            tut.formTutorialImage = Dialog("formTutorialImage");
            tut.labelTutorialImage = TutorialBalloon(tut.formTutorialImage);
            tut.TutorialSprite = Sprite("TutorialSprite", tut.formTutorialImage, "blank", -250, 0);
            tut.cbShowHelpImage = HelpCheckbox("cbShowHelp", tut.formTutorialImage, liGo, "ChangeShowHelp");
            Button("btOk", tut.formTutorialImage, tGo, "CloseTutorial", 200, -150);
            // The tutorial arrow sits under leftBar and starts hidden.
            var tArrow = Sprite("ArrowTutorial", li.leftBar, "arrow", 100, 200);
            tut.ArrowTutorial = Add<TutoritalItem>(tArrow.gameObject);
            tut.ArrowTutorial.sprite = tArrow;
            tArrow.gameObject.SetActive(false);
        }

        /// <summary>
        /// Builds bar n as a button that sends ShowInfo to its own object, where the PowerBar is.
        /// Sprites are named after n, so bar 2 uses powerinfo2 and power2, and the info panel
        /// starts hidden.
        /// </summary>
        static PowerBar PowerBarObject(GameObject parent, int n, float y)
        {
            var item = Button("Power" + n, parent, null, "ShowInfo", 0, y);
            var go = item.gameObject;
            item.sendMessageTarget = go;
            var p = Add<PowerBar>(go);
            p.PowerUp = n;
            p.UIItem = item;
            p.FillBar = Add<tk2dClippedSprite>(Go("FillBar", go));
            p.FillGlow = Sprite("FillGlow", go, "fillglow").gameObject;
            Add<Glow>(p.FillGlow);
            p.InfoBar = Sprite("InfoBar", go, "powerinfo" + n, 120, 0).gameObject;
            p.InfoBar.SetActive(false);
            p.PowerSprite = Sprite("PowerSprite", go, "power" + n);
            p.labelQtde = Text("labelQtde", go, "", 30, -20);
            return p;
        }

        /// <summary>
        /// Both buttons send to hud: retry sends RestartLevel and garden sends BackToGarden.
        /// </summary>
        static GameObject LimitDialog(string name, GameObject hud)
        {
            var d = Dialog(name);
            Button("btRetry", d, hud, "RestartLevel", -100, -150);
            Button("btGarden", d, hud, "BackToGarden", 100, -150);
            return d;
        }

        /// <summary>
        /// Every help checkbox sits at -200, -150 in its form. Its target is set on the underlying
        /// button, and the toggle method is set on the checkbox.
        /// </summary>
        static tk2dUIToggleButton HelpCheckbox(string name, GameObject parent, GameObject target, string onToggle)
        {
            var cb = Toggle<tk2dUIToggleButton>(name, parent, -200, -150);
            cb.uiItem.sendMessageTarget = target;
            cb.SendMessageOnToggleMethodName = onToggle;
            return cb;
        }

        /// <summary>
        /// The SpeakDialog goes on the form itself, with the sliced balloon as a child and the
        /// label under the balloon.
        /// </summary>
        static SpeakDialog TutorialBalloon(GameObject form)
        {
            var s = Add<SpeakDialog>(form);
            s.Dialog = Add<tk2dSlicedSprite>(Go("Dialog", form));
            s.Label = Text("Label", s.Dialog.gameObject);
            return s;
        }

        /// <summary>The board with its settings and cameras, as the level and the editor hold it.</summary>
        static Board BoardObject(bool editorMode = false)
        {
            // Fresh BoardInfo and BoardConfiguration objects are set here. The board camera and
            // the background camera are separate root objects.
            var board = Add<Board>(Go("Board"));
            // True only when the editor scene builds the board.
            board.EditorMode = editorMode;
            board.Info = new BoardInfo();
            board.Configuration = new BoardConfiguration();
            board.BoardCamera = Add<Camera>(Go("BoardCamera"));
            var bkCam = Go("CameraBackground");
            Add<Camera>(bkCam);
            board.CameraBackground = Add<tk2dCamera>(bkCam);
            return board;
        }
    }
}

// Builder for the editor scene: the board in editor mode, the token toggles, the objectives panel and the load and save dialogs.
using System;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The token sprite ids the editor offers, in the order their toggles are stacked.
        /// </summary>
        static readonly string[] TokenSprites = { "token1", "token2", "token3", "token4", "token5", "token15", "token16", "token17", "token18" };
        /// <summary>
        /// Number of level slot buttons in each of the load and save dialogs.
        /// </summary>
        const int EditorLevels = 100;

        static partial void RegisterEditor()
        {
            Scene("editor", EditorScene);
        }

        static void EditorScene()
        {
            MainObject(); MainCamera();

            // The board is built in editor mode, and the BoardEditor below is attached to it.
            var board = BoardObject(true);

            var eGo = Go("BoardEditor", null, 450, 0);
            var editor = board.Editor = Add<BoardEditor>(eGo);
            editor.TokenToggles = new tk2dUIToggleButton[TokenSprites.Length];
            for (int i = 0; i < TokenSprites.Length; i++)
            {
                // Toggles are spaced 50 units apart from y 300, so the ninth sits at y -100.
                var t = editor.TokenToggles[i] = Toggle<tk2dUIToggleButton>(TokenSprites[i], eGo, 0, 300 - i * 50);
                t.onStateGO = TextMesh("on", t.gameObject, "[x] " + TokenSprites[i], 30).gameObject;
                t.offStateGO = TextMesh("off", t.gameObject, "[ ] " + TokenSprites[i], 30).gameObject;
            }
            // These buttons send their messages to the BoardEditor's own object.
            Button("btNew", eGo, eGo, "NewLevel", -900, 300);
            Button("btLoad", eGo, eGo, "ShowLoad", -900, 200);
            Button("btSave", eGo, eGo, "ShowSave", -900, 100);
            Button("btObjectives", eGo, eGo, "ShowObjectives", -900, 0);
            Button("btPlay", eGo, eGo, "Play", -900, -100);

            editor.formLoad = Add<EditorLoadLevel>(Dialog("formLoad"));
            // Load and save share the same slot grid and differ only in the message a slot sends.
            editor.formLoad.Buttons = LevelButtons(editor.formLoad.gameObject, "LoadLevel");
            editor.formSave = Add<EditorSaveLevel>(Dialog("formSave"));
            editor.formSave.Buttons = LevelButtons(editor.formSave.gameObject, "SaveOk");

            editor.formObjectives = Dialog("formObjectives");
            var goals = Add<EditorLevelObjectives>(editor.formObjectives);
            // Builds one objective widget per enum value, in enum order. Its plus and minus
            // buttons send to the widget itself and sit on its row, 40 units lower per value.
            var types = (BoardObjectiveType[])Enum.GetValues(typeof(BoardObjectiveType));
            goals.Objectives = new GameObject[types.Length];
            for (int i = 0; i < types.Length; i++)
            {
                string name = types[i].ToString();
                var w = goals.Objectives[i] = Sprite(name, editor.formObjectives, GoalSprite(types[i])).gameObject;
                var o = Add<EditorBoardObjective>(w);
                o.ObjectiveType = types[i];
                o.label = Text("label", w, "", 40, 0);
                Button("btPlus" + name, editor.formObjectives, w, "Plus", 200, 250 - i * 40);
                Button("btMinus" + name, editor.formObjectives, w, "Minus", 250, 250 - i * 40);
            }
            Button("btClose", editor.formObjectives, editor.formObjectives, "Close", 0, -250);
        }

        static string GoalSprite(BoardObjectiveType type)
        {
            // Special token goals map by offset, so SpecialToken3 gives token_special_3. This
            // relies on SpecialToken1 to SpecialToken5 being consecutive values.
            if (type >= BoardObjectiveType.SpecialToken1 && type <= BoardObjectiveType.SpecialToken5)
                return "token_special_" + (type - BoardObjectiveType.SpecialToken1 + 1);
            return type == BoardObjectiveType.Butterfly ? "butterfly" : type == BoardObjectiveType.Seed ? "seed" : "blank";
        }

        /// <summary>One ButtonSaveLoad per level number, named after it.</summary>
        static GameObject LevelButtons(GameObject dialog, string method)
        {
            var buttons = Go("Buttons", dialog);
            for (int n = 1; n <= EditorLevels; n++)
            {
                // Slots fill a grid ten across and 50 apart. For slot 23, column 2 and row 2 give
                // x -125 and y 125.
                var b = Button(n.ToString(), buttons, null, method, -225 + (n - 1) % 10 * 50, 225 - (n - 1) / 10 * 50);
                // Each slot targets its own object, so the ButtonSaveLoad on it receives the load
                // or save message.
                b.sendMessageTarget = b.gameObject;
                Add<ButtonSaveLoad>(b.gameObject);
            }
            CloseButton("btCancel", dialog, dialog, 0, -300);
            return buttons;
        }
    }
}

// Builders for the scenes garden (the shop strip, its spots and items, the queen, the speech, free-play and menu forms) and intro.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // One spot per strip button, in unlock order; Garden's BuyItem1..6 are the first six.
        static readonly string[][] GardenSpots =
        {
            new[] { "Roses", "Tulips", "Daisies" },
            new[] { "BenchWood", "BenchStone", "BenchIron" },
            new[] { "DogHouseSmall", "DogHouseRed", "DogHouseBig" },
            new[] { "Oak", "Pine", "AppleTree" },
            new[] { "PathGravel", "PathBrick", "PathStone" },
            new[] { "FountainSmall", "FountainTall", "FountainGold" },
            new[] { "PondSmall", "PondLilies", "PondBig" },
            new[] { "BridgeWood", "BridgeStone", "BridgeGold" },
        };

        /// <summary>
        /// Registers the garden and intro builders under the scene names "garden" and "intro".
        /// </summary>
        static partial void RegisterGarden()
        {
            Scene("garden", GardenScene);
            Scene("intro", IntroScene);
        }

        static void GardenScene()
        {
            MainObject(); MainCamera();
            // The garden holds a Log, pointed at the log server when one is running.
            LogObject();
            var gGo = Go("Garden");
            var g = Add<Garden>(gGo);
            Sprite("bk_garden", gGo);
            var cloud = Add<Cloud>(Sprite("cloud", gGo, "cloud", -400, 300).gameObject);
            cloud.LeftX = -700; cloud.RightX = 700; cloud.Speed = 20;
            // The windmill is given a rotation vector of 30 about the z axis.
            Add<Rotate>(Sprite("windmill", gGo, "windmill", 400, 150).gameObject).RotateDir = new Vector3(0, 0, 30);
            Add<PlayerLabel>(Text("Gold", gGo, "", -450, 320).gameObject).Info = PlayerLabelInfo.Gold;
            Add<PlayerLabel>(Text("Level", gGo, "", 450, 320).gameObject).Info = PlayerLabelInfo.LevelFormatted;
            // The play button pulses through ScaleUpDown and sends Play to the garden object.
            g.btPlay = Button("btPlay", gGo, gGo, "Play", 0, -244).gameObject;
            Add<ScaleUpDown>(g.btPlay);
            Button("btMenu", gGo, gGo, "Menu", 450, 250);
            // Both tutorial arrows start inactive, as Arrow builds them.
            g.ArrowPlay = Arrow("ArrowPlay", gGo, 0, -160);
            g.ArrowItem1 = Arrow("ArrowItem1", gGo, -300, -220);

            // shop strip, its spots in the garden, the items each spot shows once bought and the options panel
            var strip = Add<BuyItemButtons>(Go("BuyItemButtons", gGo, 0, -300));
            strip.StartX = -300;
            strip.btLeft = Button("btLeft", gGo, null, null, -450, -300).gameObject;
            strip.btRight = Button("btRight", gGo, null, null, 450, -300).gameObject;
            var buttons = new BuyItemButton[GardenSpots.Length];
            for (int i = 0; i < GardenSpots.Length; i++)
            {
                string[] names = GardenSpots[i];
                // Spots are spaced 110 apart from x -400 and alternate between y 0 and y 120, so
                // the fourth sits at x -70, y 120.
                float x = -400 + i * 110, y = i % 2 == 0 ? 0 : 120;
                var b = buttons[i] = Add<BuyItemButton>(Go("BuyItem" + (i + 1), strip.gameObject));
                var spot = Add<GardenItem>(Sprite("Spot" + (i + 1), gGo, "spot", x, y).gameObject);
                Collider(spot.gameObject);
                spot.BuyButton = b;
                Add<tk2dSprite>(b.gameObject).SetSprite("buyitem" + (i + 1));
                Collider(b.gameObject);
                // The strip button forwards its click as OnMouseDown to its spot, so choosing it
                // on the strip acts as a click on the spot.
                var item = Add<tk2dUIItem>(b.gameObject);
                item.sendMessageTarget = spot.gameObject;
                item.SendMessageOnClickMethodName = "OnMouseDown";
                b.LockedSprite = Sprite("Locked", b.gameObject, "locked").gameObject;
                // Each strip button owns its own items panel, closed by that panel's own close
                // button.
                b.ItemsPanel = Dialog("Items" + (i + 1));
                CloseButton("btClose", b.ItemsPanel, b.ItemsPanel, 300, 150);
                // Items, Prices, Options and PriceLabels are parallel arrays with one slot per
                // item name.
                b.Items = new GardenItem[names.Length];
                b.Prices = new int[names.Length];
                b.Options = new tk2dUIItem[names.Length];
                b.PriceLabels = new TMPro.TextMeshPro[names.Length];
                for (int k = 0; k < names.Length; k++)
                {
                    // Each item's sprite is its lowercased name, drawn 20 units above the spot,
                    // with its own collider and a link back to its strip button.
                    b.Items[k] = Add<GardenItem>(Sprite(names[k], gGo, names[k].ToLowerInvariant(), x, y + 20).gameObject);
                    Collider(b.Items[k].gameObject);
                    b.Items[k].BuyButton = b;
                    b.Items[k].gameObject.SetActive(false);
                    // Prices grow with the spot and the item. Spot 3's second item costs 100*3*3/2
                    // = 450, and spot 1's first costs 100.
                    b.Prices[k] = 100 * (i + 1) * (k + 2) / 2;
                    // Option buttons send Buy to the strip button, which holds the parallel
                    // arrays.
                    b.Options[k] = Button("bt" + names[k], b.ItemsPanel, b.gameObject, "Buy", -200 + k * 200, 0);
                    b.PriceLabels[k] = Text("Price", b.Options[k].gameObject, "", 0, -60);
                }
                // Only the first six strip buttons are also held by Garden; all eight are added to
                // the strip.
                if (i == 0) g.BuyItem1 = b; else if (i == 1) g.BuyItem2 = b; else if (i == 2) g.BuyItem3 = b;
                else if (i == 3) g.BuyItem4 = b; else if (i == 4) g.BuyItem5 = b; else if (i == 5) g.BuyItem6 = b;
            }
            strip.Buttons.AddRange(buttons);

            // the queen walking in the garden, with her thought bubble and her speech bubble
            var qGo = Go("Queen", gGo, 100, 50);
            Add<tk2dSprite>(qGo).SetSprite("queen");
            Collider(qGo);
            Add<Animator>(qGo);
            var q = Add<Queen_Walk>(qGo);
            q._anim = Add<tk2dSpriteAnimator>(qGo);
            q.idle = true;
            q.Circle1 = Sprite("Circle1", qGo, "circle", 30, 60).gameObject;
            q.Circle2 = Sprite("Circle2", qGo, "circle", 50, 90).gameObject;
            q.Bubble = Sprite("Bubble", qGo, "bubble", 80, 140).gameObject;
            q.TextBubble = Speech("TextBubble", qGo, 80, 140);
            // The speech bubble starts at zero scale, so it is invisible until scaled up.
            q.TextBubble.transform.localScale = Vector3.zero;
            // The queen holds the strip buttons for spots 1, 5, 6, 7 and 8.
            q.PrimeiraPlanta = buttons[0]; q.Estrada = buttons[4]; q.Fonte = buttons[5]; q.btPond = buttons[6]; q.Ponte = buttons[7];

            // speech forms: Jack, the King and the Queen
            g.formJack = SpeechForm("formJack", "jack", gGo, out g.formJackLabel);
            // Each form hands back its balloon through the out field, and its OK button sends
            // CloseDialog to the garden.
            g.formKing = SpeechForm("formKing", "king", gGo, out g.formKingLabel);
            g.formQuuen = SpeechForm("formQuuen", "queen", gGo, out g.formQuuenLabel);

            // The free-play form's prior, next and start buttons all send to the garden object.
            g.formFreePlay = Dialog("formFreePlay");
            g.FreePlayLevel = Text("FreePlayLevel", g.formFreePlay, "", 0, 50);
            Button("btPrior", g.formFreePlay, gGo, "LevelPrior", -150, 50);
            Button("btNext", g.formFreePlay, gGo, "LevelNext", 150, 50);
            Button("btStart", g.formFreePlay, gGo, "FreePlayStart", 0, -100);
            CloseButton("btClose", g.formFreePlay, g.formFreePlay, 250, 150);

            g.formMenu = Dialog("formMenu");
            Add<formMenu>(g.formMenu).btOptions = Button("btOptions", g.formMenu, null, null, 0, 100);
            Button("btMainMenu", g.formMenu, gGo, "BackMainMenu", 0, 0);
            Button("btBack", g.formMenu, gGo, "Back", 0, -100);
        }

        /// <summary>
        /// Builds a hidden tutorial arrow whose TutoritalItem holds the arrow's own sprite.
        /// </summary>
        static TutoritalItem Arrow(string name, GameObject parent, float x, float y)
        {
            var s = Sprite(name, parent, "arrow", x, y);
            var t = Add<TutoritalItem>(s.gameObject);
            t.sprite = s;
            s.gameObject.SetActive(false);
            return t;
        }

        /// <summary>A balloon whose label types in when SpeakDialog sets its text.</summary>
        static SpeakDialog Speech(string name, GameObject parent, float x, float y)
        {
            // The balloon frame sits on the speech object itself, and its label is a child.
            var go = Go(name, parent, x, y);
            var s = Add<SpeakDialog>(go);
            s.Dialog = Add<tk2dSlicedSprite>(go);
            s.Label = Text("Label", go);
            return s;
        }

        static GameObject SpeechForm(string name, string who, GameObject garden, out SpeakDialog label)
        {
            var form = Dialog(name);
            Sprite(who, form, who, -300, 0);
            label = Speech("Balloon", form, 100, 50);
            Button("btOk", form, garden, "CloseDialog", 300, -150);
            return form;
        }

        static void IntroScene()
        {
            MainObject(); MainCamera();
            var go = Go("Intro");
            var intro = Add<Intro>(go);
            var panels = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                // Each panel's sprite and caption are both "intro" plus its number, from 1 to 7.
                panels[i] = Sprite("intro" + (i + 1), go, "intro" + (i + 1)).gameObject;
                Text("caption", panels[i], "intro" + (i + 1));
            }
            intro.intro1 = panels[0]; intro.intro2 = panels[1]; intro.intro3 = panels[2]; intro.intro4 = panels[3];
            intro.intro5 = panels[4]; intro.intro6 = panels[5]; intro.intro7 = panels[6];
            intro.VoiceOver = Add<AudioSource>(Go("VoiceOver", go));
            intro.Video = Go("Video", go);
            // The video sends to the Intro object and is set to play.
            var video = Add<MediaKit.VideoPlayer>(intro.Video);
            video.Receiver = go;
            video.Play = true;
            // The fade is built at the scene root and starts inactive.
            intro.Black = Fader("Black", null, false);
        }
    }
}

// Builders for the mini-game scenes: hidden objects (ho1..ho6) and memory pairs (memory1..memory6).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        // Each hidden-object scene: its groups (I2 term prefix) with how many items of each.
        static readonly string[] HOItemsByScene =
        {
            "flower:3 butterfly:1 bird:2 mushroom:2",
            "wateringcan:1 ladybug:3 snail:2 apple:2",
            "leaf:3 acorn:2 shovel:1 strawberry:2",
            "bird:1 flower:2 ladybug:2 acorn:3",
            "apple:1 butterfly:2 snail:3 shovel:2",
            "strawberry:3 mushroom:2 wateringcan:2 leaf:1",
        };

        // Each memory scene: the picture of every card, in board order.
        static readonly string[] MemoryCardsByScene =
        {
            "rose tulip daisy rose lily tulip daisy lily",
            "apple pear plum cherry apple grape pear cherry grape plum",
            "bee ant ladybug moth snail beetle ant moth bee beetle snail ladybug",
            "robin owl swan robin duck finch owl dove finch swan dove duck",
            "rake hoe spade rake fork shears hoe can fork spade can shears",
            "oak pine birch willow oak maple palm birch pine palm willow maple",
        };

        /// <summary>
        /// Registers a hidden-object scene and a memory scene for each of six levels, both fed from
        /// the string tables above. HOScene parses each "group:count" entry into one HUD objective
        /// and that many scattered clickable items. MemoryScene lays one card per picture name on a
        /// grid six wide. Both scenes get their start, skip and completed panels from Panels, whose
        /// buttons send their messages to the HUD object.
        /// </summary>
        static partial void RegisterMiniGames()
        {
            for (int i = 0; i < 6; i++)
            {
                // n is copied inside the loop so each lambda captures its own level number; a
                // lambda capturing i would see its final value, 6, when the scene is built later.
                int n = i + 1;
                // The table strings are split only when a scene is built, giving entries such as
                // "flower:3" for HOScene and card names for MemoryScene.
                Scene("ho" + n, () => HOScene(n, HOItemsByScene[n - 1].Split(' ')));
                Scene("memory" + n, () => MemoryScene(n, MemoryCardsByScene[n - 1].Split(' ')));
            }
        }

        static void HOScene(int n, string[] groups)
        {
            MainObject(); MainCamera();
            Sprite("Background", null, "bk_ho" + n);
            var hudGo = Go("HOHud", null, 0, 320);
            var hud = Add<HOHud>(hudGo);
            hud.HudObjectives = new HOObjective[groups.Length];
            for (int g = 0; g < groups.Length; g++)
            {
                // Objectives step 300 apart from -450, so four groups sit at -450, -150, 150 and
                // 450.
                var o = Add<HOObjective>(Go("Objective" + (g + 1), hudGo, -450 + g * 300, 0, false));
                o.label = Text("label", o.gameObject);
                // Even-numbered objectives anchor their label left, odd ones right.
                o.label.anchor = g % 2 == 0 ? TMPro.AnchorPositions.Left : TMPro.AnchorPositions.Right;
                hud.HudObjectives[g] = o;
            }
            hud.btHint = Button("btHint", hudGo, hudGo, "Hint", 620, 0);
            hud.HintSprite = Add<tk2dClippedSprite>(Go("HintSprite", hud.btHint.gameObject));
            hud.btSkip = Button("btSkip", hudGo, hudGo, "Skip", -620, 0);
            hud.SkipSprite = Add<tk2dClippedSprite>(Go("SkipSprite", hud.btSkip.gameObject));
            hud.ButterFly = Sprite("ButterFly", null, "butterfly", -750, 40);
            // The butterfly starts at scale zero, which the host's OnScreen check treats as off
            // screen, so look and click ignore it until it is scaled up.
            hud.ButterFly.transform.localScale = Vector3.zero;
            var p = Panels(hudGo, "Find the hidden objects!");
            hud.LevelStart = p[0]; hud.LevelSkip = p[1]; hud.LevelCompleted = p[2];
            // The reward component comes from the completed panel, to which Panels added HOReward.
            hud.Reward = p[2].GetComponent<HOReward>();

            // k counts items across all groups and spreads them over the scene.
            int k = 0;
            foreach (var g in groups)
            {
                var parts = g.Split(':');
                // Each group:count entry yields count items named group1, group2 and so on.
                for (int j = 1; j <= int.Parse(parts[1]); j++, k++)
                {
                    // Item k sits at x -500 + (k*137 % 1000) and y -250 + (k*89 % 450). For k = 3
                    // that is (-89, 17), and the sprite name has the form ho1_flower1.
                    var item = Add<HOItem>(Sprite(parts[0] + j, null, "ho" + n + "_" + parts[0] + j, -500 + k * 137 % 1000, -250 + k * 89 % 450).gameObject);
                    // A 60 by 60 collider makes each item clickable.
                    Collider(item.gameObject, 60, 60);
                    // Group is the name part of the entry, shared by every item of that entry.
                    item.Group = parts[0];
                    item.Glow = GlowSprite(item.gameObject);
                }
            }
        }

        static void MemoryScene(int n, string[] cards)
        {
            MainObject(); MainCamera();
            Sprite("Background", null, "bk_memory" + n);
            var hudGo = Go("MemoryHUD", null, 0, 320);
            var hud = Add<MemoryHUD>(hudGo);
            hud.memoryText = Text("memoryText", hudGo);
            hud.btSkip = Button("btSkip", hudGo, hudGo, "Skip", -620, 0);
            hud.SkipSprite = Add<tk2dClippedSprite>(Go("SkipSprite", hud.btSkip.gameObject));
            var p = Panels(hudGo, "Find the pairs!");
            hud.LevelStart = p[0]; hud.LevelSkip = p[1]; hud.LevelCompleted = p[2];
            hud.Reward = p[2].GetComponent<HOReward>();

            for (int i = 0; i < cards.Length; i++)
            {
                // Cards fill rows of six: x = -450 + 180*(i%6) and y = 150 - 220*(i/6). Card 8 (i
                // = 7) sits at (-270, -70).
                var card = Button("card" + (i + 1), null, null, "Show", -450 + i % 6 * 180, 150 - i / 6 * 220);
                // With no target given, the card is set as its own target so Show reaches the
                // MemoryItem added to it.
                card.sendMessageTarget = card.gameObject;
                // Cards show their back sprite; the face is the child sprite, named like
                // memory1_rose.
                card.GetComponent<tk2dSprite>().SetSprite("card_back");
                var m = Add<MemoryItem>(card.gameObject);
                m.sprite = Add<tk2dClippedSprite>(Go("sprite", card.gameObject));
                m.sprite.SetSprite("memory" + n + "_" + cards[i]);
                Text("picture", m.sprite.gameObject, cards[i]);
                m.Glow = Add<ParticleSystem>(Go("Glow", card.gameObject));
                m.GlowRed = Add<ParticleSystem>(Go("GlowRed", card.gameObject));
                m.GlowGreen = Add<ParticleSystem>(Go("GlowGreen", card.gameObject));
            }
        }

        /// <summary>The start, skip and completed panels both mini-games share: { LevelStart, LevelSkip, LevelCompleted }.</summary>
        static GameObject[] Panels(GameObject hud, string startText)
        {
            // All three panels are made at the scene root, not under the HUD, yet their buttons
            // send to the HUD object.
            var start = Go("LevelStart", null, 0, 0, false);
            Sprite("panel", start);
            Text("message", start, startText, 0, 50);
            Button("btOk", start, hud, "StartLevelOk", 0, -150);

            var skip = Go("LevelSkip", null, 0, 0, false);
            Sprite("panel", skip);
            Text("message", skip, "Skip this mini-game?", 0, 50);
            Button("btYes", skip, hud, "SkipYes", -100, -150);
            Button("btNo", skip, hud, "SkipNo", 100, -150);

            var done = Go("LevelCompleted", null, 0, 0, false);
            Add<HOReward>(done);
            Sprite("panel", done);
            // HOMemoryCompleted groups the gold panel and the powers panel; only the powers panel
            // is created with the false flag.
            var panels = Go("HOMemoryCompleted", done);
            var gold = Go("GoldPanel", panels);
            Text("message", gold, "Well done! +100 gold", 0, 50);
            Button("btBack", gold, hud, "BackGarden", 0, -150);
            var powers = Go("PowersPanel", panels, 0, 0, false);
            Text("message", powers, "Well done! Choose a power to fill.", 0, 150);
            for (int i = 1; i <= 4; i++)
            {
                // The four power buttons step 120 from -180, giving x -180, -60, 60 and 180. Each
                // sends FillNow to itself, so its own PowerBarFill receives it.
                var bar = Button("btPower" + i, powers, null, "FillNow", -300 + i * 120, 0);
                bar.sendMessageTarget = bar.gameObject;
                var f = Add<PowerBarFill>(bar.gameObject);
                f.Power = i;
                f.PowerSprite = bar.GetComponent<tk2dSprite>();
                // Sprites are power1 to power4, matching Power.
                f.PowerSprite.SetSprite("power" + i);
                f.Fill = Add<tk2dClippedSprite>(Go("Fill", bar.gameObject));
                f.Fill.SetSprite("powerbar_fill");
                f.labelQtde = Text("labelQtde", bar.gameObject, "", 0, -60);
                Add<MeshRenderer>(f.labelQtde.gameObject);
                f.Glow = GlowSprite(bar.gameObject);
            }
            return new[] { start, skip, done };
        }

        /// <summary>An inactive pulsing glow under an item, shown by the item's script.</summary>
        static GameObject GlowSprite(GameObject parent)
        {
            var s = Sprite("Glow", parent, "glow");
            Add<MeshRenderer>(s.gameObject);
            Add<Glow>(s.gameObject);
            s.gameObject.SetActive(false);
            return s.gameObject;
        }
    }
}

/*
 * Drives a hidden-object minigame screen. Each HOItem adds itself to HOItems in its own Awake, and
 * Start then sorts them into HOGroups by their Group string before playing the intro panel. Play
 * begins only when StartLevelOk's panel tween finishes and SetPlaying sets Playing. FixedUpdate
 * ticks every group and fills the skip and hint meters. When all groups report complete, it runs
 * the win sequence once: it pays or withholds gold, marks the minigame done and saves. Skip opens
 * a confirm panel that SkipYes or SkipNo resolves, and Hint sends a butterfly to an unfound item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class HOHud : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake. HOItem.Awake uses it to register, so this Awake must run before
    /// any item's Awake.
    /// </summary>
    public static HOHud instance;

    public List<HOGroup> Groups;
    public List<HOItem> HOItems;
    public HOObjective[] HudObjectives;

    public float SkipTime;
    public tk2dClippedSprite SkipSprite;

    public float HintTime;
    public tk2dClippedSprite HintSprite;

    public bool Completed;
    public bool Playing;
    public GameObject LevelCompleted;
    public GameObject LevelStart;
    public GameObject LevelSkip;
    public HOReward Reward;

    public tk2dUIItem btSkip;
    public tk2dUIItem btHint;
    public tk2dSprite ButterFly;

    void Awake()
    {
        instance = this;
        // Both lists are created here, before items add themselves. Grouping waits until Start,
        // once all items have registered.
        HOItems = new List<HOItem>();
        Groups = new List<HOGroup>();
    }

    void Start()
    {
        foreach (HOItem ho in HOItems)
        {
            AddToGroup(ho);
        }
        SkipTime = 0;
        HintTime = 0;
        LevelSkip.gameObject.transform.Translate(0, -1000, 0);
        btHint.transform.localScale = Vector3.zero;
        StartLevel();
    }

    /// <summary>
    /// Scans the existing groups in order and joins the first one whose label group equals the
    /// item's Group, setting the item's back-reference to it. If none matches, a new HOGroup is
    /// built from this item and appended.
    /// </summary>
    void AddToGroup(HOItem hoItem)
    {
        foreach (HOGroup g in Groups)
        {
            if (g.Label.Group == hoItem.Group)
            {
                g.Items.Add(hoItem);
                // HOItem reads this back-reference to find the label it flies to and to make it
                // glow.
                hoItem.HOGroup = g;
                return;
            }
        }
        HOGroup newGroup = new HOGroup(hoItem, this.transform);
        Groups.Add(newGroup);
    }

    void FixedUpdate()
    {
        if (!Completed)
        {
            // Complete starts true and any unfinished group clears it. With no groups, the level
            // counts as complete on the first tick.
            bool Complete = true;

            foreach (HOGroup g in Groups)
            {
                g.FixedUpdate();
                if (!g.Completed())
                {
                    Complete = false;
                }
            }
            if (Playing)
            {
                // Both timers advance only after SetPlaying has run, so the intro panel does not
                // eat into the cooldowns.
                SkipTime += Time.fixedDeltaTime;
                HintTime += Time.fixedDeltaTime;
            }
            // The meters fill over 240 s for skip and 60 s for hint, matching the collider
            // thresholds below. At SkipTime 120 the skip meter is half full and the hint meter is
            // already full.
            SkipSprite.ClipRect = new Rect(0, 0, 1, (SkipTime) / 240f);
            HintSprite.ClipRect = new Rect(0, 0, 1, (HintTime) / 60f);
            btSkip.collider.enabled = (SkipTime >= 4 * 60);
            btHint.collider.enabled = (HintTime >= 1 * 60);
            // Completed is set inside this block and gates the whole body, so the win sequence
            // runs on one tick only.
            if (Complete)
            {
                SoundManager.StopMusic();
                SoundManager.PlaySFX("Queen's Garden - MFX 1");
                Completed = true;
                LeanTween.moveY(this.gameObject, this.gameObject.transform.position.y - 300, 1).setEase(LeanTweenType.easeOutBack);
                LevelCompleted.gameObject.SetActive(true);
                // If player.Powers.TemPrecisaEncher() returns true, the second child of
                // HOMemoryCompleted is shown and no gold is given. Otherwise the first child is
                // shown and 100 gold is added.
                if (Main.main.player.Powers.TemPrecisaEncher())
                {
                    LevelCompleted.transform.FindChild("HOMemoryCompleted").transform.GetChild(0).gameObject.SetActive(false);
                    LevelCompleted.transform.FindChild("HOMemoryCompleted").transform.GetChild(1).gameObject.SetActive(true);
                }
                else
                {
                    LevelCompleted.transform.FindChild("HOMemoryCompleted").transform.GetChild(0).gameObject.SetActive(true);
                    LevelCompleted.transform.FindChild("HOMemoryCompleted").transform.GetChild(1).gameObject.SetActive(false);
                    Main.main.player.Gold += 100;
                }
                // The panel is dropped 1000 units at once, then tweened back up after a 1 s delay.
                // It rises into its placed position while the HUD slides 300 down.
                LevelCompleted.gameObject.transform.Translate(0, -1000, 0);
                LeanTween.moveY(LevelCompleted.gameObject, LevelCompleted.gameObject.transform.position.y + 1000, 1).setDelay(1).setEase(LeanTweenType.easeInSine);
                // Progress is keyed by the current scene name and saved right away.
                Main.main.player.Minigame(Application.loadedLevelName).Completed = true;
                Main.main.Save();
                SoundManager.PlaySFX("sfx_pop", false, 0.5f);
                btHint.gameObject.SetActive(false);
            }
        }
    }

    public void StartLevel()
    {
        // The HUD is pushed 300 down at once. StartLevelOk tweens it back up by the same amount.
        this.gameObject.transform.position = new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y - 300, this.gameObject.transform.position.z);
        LevelStart.gameObject.SetActive(true);
        LevelStart.gameObject.transform.Translate(0, -1000, 0);
        LeanTween.moveY(LevelStart.gameObject, LevelStart.gameObject.transform.position.y + 1000, 1).setDelay(1).setEase(LeanTweenType.easeInSine);
        SoundManager.PlaySFX("sfx_pop");
    }

    public void StartLevelOk()
    {
        // This guard ignores further OK presses while the HUD is still moving, so the 300-unit
        // slide is not applied twice.
        if (!LeanTween.isTweening(this.gameObject))
        {
            LeanTween.moveY(this.gameObject, this.gameObject.transform.position.y + 300, 1).setEase(LeanTweenType.easeOutExpo).setDelay(1);
            LeanTween.moveY(LevelStart.gameObject, LevelStart.gameObject.transform.position.y - 1000, 1).setEase(LeanTweenType.easeInSine).setOnComplete(SetPlaying);
            // The hint button was zeroed in Start and grows to half scale 2 s after OK.
            LeanTween.scale(btHint.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setDelay(2);
            SoundManager.PlaySFX("sfx_pop");
            SoundManager.PlaySFX("sfx-frame-show", false, 1f);
        }
    }
    private void SetPlaying()
    {
        Playing = true;
        LevelStart.gameObject.SetActive(false);
    }

    public void BackGarden()
    {
        Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
    }
    public void Skip()
    {
        // The skip panel was moved 1000 down in Start. This tween raises it into view while the
        // HUD drops 300 and the hint button is hidden by zero scale.
        LeanTween.moveY(this.gameObject, this.gameObject.transform.position.y - 300, 1).setEase(LeanTweenType.easeOutBack);
        LevelSkip.gameObject.SetActive(true);
        LeanTween.moveY(LevelSkip.gameObject, LevelSkip.gameObject.transform.position.y + 1000, 1).setDelay(1).setEase(LeanTweenType.easeInSine);
        SoundManager.PlaySFX("sfx_pop");
        btHint.gameObject.transform.localScale = Vector3.zero;
    }

    public void SkipYes()
    {
        // Skipping counts as completing the minigame, with no gold reward.
        Main.main.player.Minigame(Application.loadedLevelName).Completed = true;
        Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
        Main.main.Save();
    }
    public void SkipNo()
    {
        // Reverses Skip: the HUD climbs back 300 after 1 s, the panel drops 1000, and the hint
        // button reappears at half scale.
        LeanTween.moveY(this.gameObject, this.gameObject.transform.position.y + 300, 1).setEase(LeanTweenType.easeOutBounce).setDelay(1);
        LeanTween.moveY(LevelSkip.gameObject, LevelSkip.gameObject.transform.position.y - 1000, 1).setEase(LeanTweenType.easeInSine);
        SoundManager.PlaySFX("sfx_pop");
        LeanTween.scale(btHint.gameObject, new Vector3(0.5f, 0.5f, 0.5f), 0.2f).setDelay(2);
    }
    public void Hint()
    {
        // Resetting HintTime restarts the 60 s cooldown, and FixedUpdate disables the hint
        // collider until it refills.
        HintTime = 0;
        // The hint comes from the first group that still has an item to find.
        HOItem hoItem = null;
        foreach (HOGroup group in Groups) if ((hoItem = group.ItemHint()) != null) break;
        // The butterfly starts from a fixed point at full size and flies 4 s to the item. It then
        // shrinks to nothing over 2 s, starting at the 4 s mark.
        ButterFly.transform.position = new Vector3(-750, 40, 0);
        ButterFly.transform.localScale = Vector3.one;
        LeanTween.move(ButterFly.gameObject, hoItem.transform.position, 4).setEase(LeanTweenType.easeOutCubic);
        LeanTween.scale(ButterFly.gameObject, Vector3.zero, 2).setEase(LeanTweenType.easeInBack).setDelay(4);
        SoundManager.PlaySFX("sfx_butterfly");
    }
}

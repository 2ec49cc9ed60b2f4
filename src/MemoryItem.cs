/*
 * Runs one card of a memory game: each card adds itself to MemoryHUD.instance.Items and compares
 * its current sprite name with the card stored in MemoryHUD.instance.Selected. A first click
 * selects and fades the card in, and clicking the selected card again clears the selection and
 * hides it. A click on a different card links both through MatchedWith, gives both an OnShowEvent
 * (green on a name match, red otherwise) and sets CannotClick to 0.7. When this card's ShowAnim
 * ends it fires both events: green cards shrink to zero and leave Items, and red ones hide after
 * half a second.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class MemoryItem : MonoBehaviour
{

    public tk2dClippedSprite sprite;
    public ParticleSystem Glow, GlowRed, GlowGreen;
    public MemoryItem MatchedWith;
    System.Action OnShowEvent;
    bool Animating;

    // Use this for initialization
    void Start()
    {
        // Cards start face down, with the sprite inactive until ShowAnim turns it on.
        sprite.gameObject.SetActive(false);
        MemoryHUD.instance.Items.Add(this);
    }

    // Update is called once per frame
    void Update()
    {
        // The collider follows the HUD lock every frame, so no card takes clicks while CannotClick
        // is above zero, nor while it animates or waits to hide.
        collider.enabled = (MemoryHUD.instance.CannotClick <= 0f) && !Animating;
    }

    public void Show()
    {
        // Any positive CannotClick rejects the click here as well as through the disabled
        // collider.
        if (MemoryHUD.instance.CannotClick > 0f)
            return;

        if (!MemoryHUD.instance.Selected)
        {
            MemoryHUD.instance.Selected = this;
            StartCoroutine(ShowAnim());
        }
        else if (MemoryHUD.instance.Selected == this)
        {
            MemoryHUD.instance.Selected = null;
            SoundManager.PlaySFX("sfx_memory_show");

            this.Glow.Play();
            Hide();
        }
        else if (MemoryHUD.instance.Selected.sprite.CurrentSprite.name == sprite.CurrentSprite.name)
        {
            MatchedWith = MemoryHUD.instance.Selected;
            MemoryHUD.instance.Selected.MatchedWith = this;
            StartCoroutine(ShowAnim());

            OnShowEvent = GlowGreenEffect;
            MatchedWith.OnShowEvent = MatchedWith.GlowGreenEffect;
            MemoryHUD.instance.Selected = null;
            MemoryHUD.instance.CannotClick = 0.7f;
        }
        else
        {
            MatchedWith = MemoryHUD.instance.Selected;
            MemoryHUD.instance.Selected.MatchedWith = this;
            StartCoroutine(ShowAnim());

            OnShowEvent = GlowRedEffect;
            MatchedWith.OnShowEvent = MatchedWith.GlowRedEffect;
            MemoryHUD.instance.Selected = null;
            MemoryHUD.instance.CannotClick = 0.7f;
        }

    }

    public void Hide()
    {
        StartCoroutine(HideAnim());
    }

    public IEnumerator ShowAnim()
    {
        SoundManager.PlaySFX("sfx_memory_show");

        Animating = true;
        sprite.gameObject.SetActive(true);
        this.Glow.Play();
        float lerp = 0f;

        // Alpha rises by 2 × deltaTime, so the fade-in takes about 0.5s, roughly 30 frames at 60
        // fps.
        while (lerp < 1f)
        {
            sprite.color = new Color(1f, 1f, 1f, lerp);
            lerp += Time.deltaTime * 2f;
            yield return null;
        }
        sprite.color = Color.white;
        yield return null;

        Animating = false;

        // The partner's effect runs first because each effect nulls its own MatchedWith; calling
        // this card's first would leave MatchedWith null for the partner call.
        if (OnShowEvent != null)
        {
            MatchedWith.OnShowEvent();
            OnShowEvent();
        }
    }

    public IEnumerator HideAnim()
    {
        Animating = true;

        float lerp = 1f;

        // Alpha falls by the same 2 × deltaTime step, so the fade-out also takes about 0.5s.
        while (lerp > 0f)
        {
            sprite.color = new Color(1f, 1f, 1f, lerp);
            lerp -= Time.deltaTime * 2f;
            yield return null;
        }
        sprite.color = new Color(1f, 1f, 1f, 0f);

        //esconde por clip
        while (lerp > 0f)
        {
            sprite.ClipRect = new Rect(0f, 0.5f - (lerp), 1f, lerp * 2f);
            lerp = Mathf.Clamp(lerp - Time.deltaTime, 0f, 5f);
            yield return null;
        }

        yield return null;

        Animating = false;
        // The sprite is deactivated only after the fade, which puts the card back in its face-down
        // starting state.
        sprite.gameObject.SetActive(false);
    }

    public void GlowRedEffect()
    {
        SoundManager.PlaySFX("sfx_memory_wrong");

        GlowRed.Play();
        // A wrong pair stays face up for half a second before hiding, and takes no click meanwhile.
        Animating = true;
        // Hide is invoked by name after 0.5s, and its HideAnim clears Animating at the end.
        Invoke("Hide", 0.5f);
        MatchedWith = null;
        OnShowEvent = null;
    }
    public void GlowGreenEffect()
    {
        SoundManager.PlaySFX("sfx_memory_correct");

        GlowGreen.Play();
        LeanTween.scale(gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInOutBounce);
        MatchedWith = null;
        OnShowEvent = null;
        // Matched cards leave the HUD's Items list, so it ends up holding only the cards still in
        // play.
        MemoryHUD.instance.Items.Remove(this);
    }
}

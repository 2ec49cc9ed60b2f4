/*
 * Animates the queen and makes her speak. FixedUpdate picks an idle or walk clip facing back or
 * front, mirrors her through a negative x scale, sets the sorting order and drives an Animator
 * State from purchases. Speech comes from a click or from the first idle tick after walking. It is
 * either a wordless thought bubble or a localized text line, and the purchases made decide which
 * lines can appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using I2.Loc;

[ExecuteInEditMode]
public class Queen_Walk : MonoBehaviour
{
    /// <summary>
    /// Holds the key of the last spoken line. It drives the state 1 cycle and stops random picks
    /// from repeating.
    /// </summary>
    public string LastBubble = string.Empty;

    public GameObject Bubble;
    public GameObject Circle1;
    public GameObject Circle2;
    public BuyItemButton Estrada;
    public BuyItemButton Ponte;
    public bool ShowBubble;
    public SpeakDialog TextBubble;
    public BuyItemButton btPond;

    public tk2dSpriteAnimator _anim;
    /// <summary>
    /// Animator state: it becomes 1 once Estrada is bought and 2 once Ponte is bought. Ponte is
    /// checked second, so it wins.
    /// </summary>
    public int _state;
    public float LayerOrder = 15;

    protected Animator animator;
    public bool back;
    public string clip = string.Empty;
    public bool flipped = false;
    public bool idle = false;
    public BuyItemButton Fonte;
    public BuyItemButton PrimeiraPlanta;
    public List<string> FalasPrincesa;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        Circle1.transform.localScale = Vector3.zero;
        Circle2.transform.localScale = Vector3.zero;
        Bubble.transform.localScale = Vector3.zero;

        // Built once from the purchase state at Start. It always holds at least four distinct
        // keys, so the repeat-avoiding pick in ShowBubbleNow can finish.
        FalasPrincesa = new List<string>();
        if (Fonte.BoughtItemIndex >= 0)
            FalasPrincesa.Add("queengarden4");
        FalasPrincesa.Add("queengarden5");
        if (PrimeiraPlanta.BoughtItemIndex >= 0)
            FalasPrincesa.Add("queengarden6");
        if (PrimeiraPlanta.BoughtItemIndex >= 0)
            FalasPrincesa.Add("queengarden7");
        FalasPrincesa.Add("queengarden8");
        FalasPrincesa.Add("queengarden9");
        FalasPrincesa.Add("queengarden10");
    }

    //*******************************************
    void Update()
    {
        // Outside play mode, Update runs the FixedUpdate logic, so the clip, flip and sorting
        // still refresh in the editor.
        if (!Application.isPlaying)
            FixedUpdate();
    }

    void FixedUpdate()
    {

        // ShowBubble is armed while she walks. The first idle tick after a walk speaks once and
        // then disarms it.
        if (idle)
        {
            clip = back ? "queen_back_idle" : "queen_front_idle";
            if (ShowBubble)
                ShowBubbleNow();
            ShowBubble = false;
        }
        else
        {
            clip = back ? "queen_back_walk" : "queen_front_walk";
            ShowBubble = true;
        }

        if (!_anim.IsPlaying(clip))
            _anim.Play(clip);

        transform.localScale = new Vector3(flipped ? -1 : 1, 1, 1);

        // LayerOrder is cut to an int. For example, 15.7 gives sorting order 15.
        _anim.Sprite.SortingOrder = (int)LayerOrder;
        if (animator)
        {
            // Neither purchase check resets _state, so it stays at the highest value reached.
            if (Estrada.BoughtItemIndex >= 0)
                _state = 1;
            if (Ponte.BoughtItemIndex >= 0)
                _state = 2;

            animator.SetInteger("State", _state);
        }
    }

    public void OnMouseDown()
    {
        ShowBubbleNow();
    }


    void ShowBubbleNow()
    {
        // Does nothing while either bubble is still visible, which keeps lines from overlapping
        // until the earlier hide tweens reach scale zero.
        if (TextBubble.gameObject.transform.localScale.x > 0 || Bubble.gameObject.transform.localScale.x > 0)
            return;

        // An int from 0 to 49 below 20 is a 20 in 50 chance of the thought bubble. Its circles and
        // bubble pop in over 1, 1.2 and 1.4 s and shrink after a 7 s delay.
        if (UnityEngine.Random.Range(0, 50) < 20)
        {
            Circle1.transform.localScale = Vector3.zero;
            Circle2.transform.localScale = Vector3.zero;
            Bubble.transform.localScale = Vector3.zero;

            LeanTween.scale(Circle1, Vector3.one, 1f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(Circle2, Vector3.one, 1.2f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(Bubble, Vector3.one, 1.4f).setEase(LeanTweenType.easeOutBack);
            LeanTween.scale(Bubble, Vector3.zero, 1.4f).setEase(LeanTweenType.easeInBack).setDelay(7f);
            LeanTween.scale(Circle2, Vector3.zero, 1.2f).setEase(LeanTweenType.easeInBack).setDelay(7f);
            LeanTween.scale(Circle1, Vector3.zero, 1f).setEase(LeanTweenType.easeInBack).setDelay(7f);
            SoundManager.PlaySFX(UnityEngine.Random.Range(0, 50) < 25 ? "queen1" : "queen2");


        }
        else
        {
            if (_state == 1)
            {
                // Scale jumps to one at once, so the size check at the top of this method rejects
                // repeat calls before the tween finishes.
                TextBubble.transform.localScale = Vector3.one;
                LeanTween.scale(TextBubble.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

                // In state 1 the lines cycle 1 to 3 to 2, and 2 is used only once the pond is
                // bought; otherwise 3 goes back to 1, as does any other line.
                if ((LastBubble != "queengarden1") && (LastBubble != "queengarden3"))
                    LastBubble = "queengarden1";
                else
                    if (LastBubble == "queengarden1")
                    LastBubble = "queengarden3";
                else
                    if (LastBubble == "queengarden3")
                    if ((btPond.BoughtItemIndex >= 0))
                        LastBubble = "queengarden2";
                    else
                        LastBubble = "queengarden1";

                TextBubble.text = LocalizationManager.GetTermTranslation(LastBubble);
                SoundManager.PlaySFX(UnityEngine.Random.Range(0, 50) < 25 ? "queen1" : "queen2");

                // Hides the text after 5 seconds. Until it shrinks to zero, new speech stays
                // blocked.
                LeanTween.scale(TextBubble.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setDelay(5f);

            }
            else
            {
                // Draws random keys until one differs from LastBubble. For example, with last
                // "queengarden5", drawing "queengarden5" again means another draw.
                var fala = string.Empty;
                while ((fala == string.Empty) || (fala == LastBubble))
                    fala = FalasPrincesa[UnityEngine.Random.Range(0, FalasPrincesa.Count)];

                LastBubble = fala;

                TextBubble.transform.localScale = Vector3.one;
                LeanTween.scale(TextBubble.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);

                TextBubble.text = LocalizationManager.GetTermTranslation(LastBubble);
                SoundManager.PlaySFX(UnityEngine.Random.Range(0, 50) < 25 ? "queen1" : "queen2");

                LeanTween.scale(TextBubble.gameObject, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setDelay(5f);

            }
        }
    }
}

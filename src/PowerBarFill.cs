/*
 * Shows the power counter picked by Power (1–4) as a clipped fill bar with a count of tokens still
 * needed, and can animate filling it. UpdatePowerUp reads Main.main.player.Powers and redraws.
 * FillPower raises the counter to its threshold over about one second, redrawing and playing a
 * sound every frame, then saves, waits 3s and loads the "garden" level. A Power value outside 1–4
 * leaves both the fill and the count at 0.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class PowerBarFill : MonoBehaviour
{
    public int Power = 0;
    public tk2dClippedSprite Fill;
    public TMPro.TextMeshPro labelQtde;
    public GameObject Glow;
    public tk2dSprite PowerSprite;

    // Use this for initialization
    void Start()
    {
        UpdatePowerUp();
    }

    void UpdatePowerUp()
    {
        float _fill = 0f;
        int _qtde = 0;
        switch (Power)
        {
            case 1:
                // For example, Power1 = 15 with Power1ToUnlock = 60 gives a fill of 0.25 and a
                // count of 45.
                _fill = (float)Main.main.player.Powers.Power1 / Main.main.player.Powers.Power1ToUnlock;
                _qtde = Main.main.player.Powers.Power1ToUnlock - Main.main.player.Powers.Power1;
                break;
            case 2:
                _fill = (float)Main.main.player.Powers.Power2 / Main.main.player.Powers.Power2ToUnlock;
                _qtde = Main.main.player.Powers.Power2ToUnlock - Main.main.player.Powers.Power2;
                break;
            case 3:
                _fill = (float)Main.main.player.Powers.Power3 / Main.main.player.Powers.Power3ToUnlock;
                _qtde = Main.main.player.Powers.Power3ToUnlock - Main.main.player.Powers.Power3;
                break;
            case 4:
                _fill = (float)Main.main.player.Powers.Power4 / Main.main.player.Powers.Power4ToUnlock;
                _qtde = Main.main.player.Powers.Power4ToUnlock - Main.main.player.Powers.Power4;
                break;
        }

        // The clip rect keeps the fraction _fill of the sprite's height visible.
        Fill.ClipRect = new Rect(0, 0f, 1f, _fill);
        // Below full, the bar takes clicks, shows the remaining count and dims the icon to alpha
        // 90/255. When full, it hides the label, drops the collider and shows the icon opaque.
        if (_fill < 1f)
        {
            collider.enabled = true;
            labelQtde.renderer.enabled = true;
            labelQtde.text = _qtde.ToString();
            PowerSprite.color = new Color32(255, 255, 255, 90);
        }
        else
        {
            labelQtde.renderer.enabled = false;
            collider.enabled = false;

            PowerSprite.color = Color.white;
        }

    }

    void FixedUpdate()
    {

    }

    public void FillNow()
    {
        // The coroutine is started by its name string.
        StartCoroutine("FillPower");
    }

    public IEnumerator FillPower()
    {
        Glow.gameObject.SetActive(true);
        int _initial = 0;

        Main.main.SetBlockedUITickCount(3f);

        switch (Power)
        {
            case 1:
                _initial = Main.main.player.Powers.Power1;
                break;
            case 2:
                _initial = Main.main.player.Powers.Power2;
                break;
            case 3:
                _initial = Main.main.player.Powers.Power3;
                break;
            case 4:
                _initial = Main.main.player.Powers.Power4;
                break;
        }

        float _lerp = 0f;

        LeanTween.scale(gameObject, new Vector3(1.5f, 1.5f, 1.5f), 2f).setEase(LeanTweenType.easeInOutBounce);

        // _lerp grows by deltaTime and is clamped at 1, so the fill lasts about a second and the
        // last pass sets the counter exactly to its threshold. The int cast truncates, so with a
        // start of 20 and a threshold of 60, lerp 0.51 gives 40.4, stored as 40.
        while (_lerp < 1f)
        {
            _lerp = Mathf.Clamp(_lerp + Time.deltaTime, 0f, 1f);
            switch (Power)
            {
                case 1:
                    Main.main.player.Powers.Power1 = (int)Mathf.Lerp(_initial, Main.main.player.Powers.Power1ToUnlock, _lerp);
                    break;
                case 2:
                    Main.main.player.Powers.Power2 = (int)Mathf.Lerp(_initial, Main.main.player.Powers.Power2ToUnlock, _lerp);
                    break;
                case 3:
                    Main.main.player.Powers.Power3 = (int)Mathf.Lerp(_initial, Main.main.player.Powers.Power3ToUnlock, _lerp);
                    break;
                case 4:
                    Main.main.player.Powers.Power4 = (int)Mathf.Lerp(_initial, Main.main.player.Powers.Power4ToUnlock, _lerp);
                    break;
            }
            UpdatePowerUp();
            // Plays every frame through PlayCappedSFX under the key "number".
            SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number");

            yield return null;
        }

        SoundManager.PlaySFX("sfx-powerup-ready");
        // The save runs after the loop, so the stored counter is already at its threshold before
        // the 3s wait and the level load.
        Main.main.Save();
        yield return new WaitForSeconds(3f);
        Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
    }


}

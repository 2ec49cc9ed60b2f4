/*
 * Drives one power-up slot, chosen by PowerUp (1 to 4). FixedUpdate reads the slot's charge from
 * Main.main.player.Powers, clips FillBar to the charged fraction and uses PowerSprite.SortingOrder
 * as the ready flag: 1 when full, 0 otherwise. Only a ready sprite can be grabbed. Update then
 * keeps it under the mouse, and OnMouseUp either spends the charge on Board.board.TokenEmFoco by
 * spawning a pooled effect or just returns the sprite. Soma adds one charge per call, and ShowInfo
 * flips in an info panel for slots that are not ready.
 */
using PathologicalGames;
using UnityEngine;

public class PowerBar : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every PowerBar: set to the bar being dragged and cleared to null on
    /// release, so it holds one bar at most.
    /// </summary>
    public static PowerBar PoderAtivo;

    /// <summary>
    /// True only between a press on a ready sprite and its release; FixedUpdate also forces it
    /// false whenever the charge is below full.
    /// </summary>
    public bool Dragging;
    public tk2dClippedSprite FillBar;

    public GameObject FillGlow;
    public GameObject InfoBar;
    public Vector3 OriginalPosition;
    public tk2dSprite PowerSprite;

    /// <summary>
    /// Picks the charge counter, statistics field and pooled effect this bar uses; any other value
    /// leaves OnMouseUp without effect and the fill at zero.
    /// </summary>
    public int PowerUp;
    public tk2dUIItem UIItem;

    private void Start()
    {
        // Keeps the sprite's x and y but fixes z at -13, so every return to rest uses that depth.
        OriginalPosition = new Vector3(PowerSprite.gameObject.transform.position.x, PowerSprite.gameObject.transform.position.y,
                                       -13);
    }

    private void Update()
    {
        if (Dragging)
        {
            // Keeps the sprite's current z, so dragging only moves it across the screen plane.
            Vector3 pos = LevelInterface.instance.CameraInterface.camera.ScreenToWorldPoint(Input.mousePosition);
            PowerSprite.transform.position = new Vector3(pos.x, pos.y, PowerSprite.transform.position.z);
        }
    }

    public void OnMouseDown()
    {
        // SortingOrder is 1 only after FixedUpdate has found the charge full, so an uncharged slot
        // ignores the press.
        if (PowerSprite.SortingOrder == 1)
        {
            Dragging = true;
            PoderAtivo = this;
        }
    }

    public void OnMouseUp()
    {
        // Each branch spends the charge only if a token is in focus at release; without one the
        // sprite just returns to rest and the charge is kept.
        if (PowerSprite.SortingOrder == 1)
        {
            if (PowerUp == 1)
            {
                if (Board.board.TokenEmFoco != null)
                {
                    // Zeroing the counter makes the next FixedUpdate see the bar as empty, which
                    // clears the ready flag and locks it again.
                    Main.main.player.Powers.Power1 = 0;
                    GameObject powerObject = PoolManager.Pools["BoardItems"].Spawn("Power1", PowerSprite.transform.position, Quaternion.identity).gameObject;
                    powerObject.GetComponent<Power1>().UsePower(PowerSprite.transform.position);
                    Board.board.Statistics.Power1++;
                }
                PowerSprite.transform.position = OriginalPosition;
                Dragging = false;
                PoderAtivo = null;
            }

            if (PowerUp == 2)
            {
                if (Board.board.TokenEmFoco != null && Board.board.TokenEmFoco.Info.TipoToken != TipoToken.Butterfly)
                {
                    Main.main.player.Powers.Power2 = 0;
                    Board.board.Statistics.Power2++;

                    // Spawns one Power2 effect for every listed token whose spriteId equals the
                    // focused token's. Walking from the end keeps the loop valid if entries at or
                    // after the current index are removed while it runs.
                    for (int i = Token.TokenList.Count - 1; i >= 0; i--)
                    {
                        Token token = Token.TokenList[i];
                        if (token.spriteId == Board.board.TokenEmFoco.spriteId)
                        {
                            GameObject p =
                                PoolManager.Pools["BoardItems"].Spawn("Power2", PowerSprite.transform.position, Quaternion.identity).gameObject;
                            p.GetComponent<Power2>().UsePower(PowerSprite.transform.position, token);
                        }
                    }

                    SoundManager.PlaySFX("sfx_bird");
                    SoundManager.PlaySFX("sfx_bird", false, 0.3f);
                }
                PowerSprite.transform.position = OriginalPosition;
                Dragging = false;
                PoderAtivo = null;
            }

            if (PowerUp == 3)
            {
                if (Board.board.TokenEmFoco != null)
                {
                    Main.main.player.Powers.Power3 = 0;
                    Board.board.Statistics.Power3++;
                    GameObject powerObject =
                        PoolManager.Pools["BoardItems"].Spawn("Power3", PowerSprite.transform.position, Quaternion.identity).gameObject;
                    powerObject.GetComponent<Power3>().UsePower(PowerSprite.transform.position);
                }
                PowerSprite.transform.position = OriginalPosition;
                Dragging = false;
                PoderAtivo = null;
            }

            if (PowerUp == 4)
            {
                if (Board.board.TokenEmFoco != null)
                {
                    Main.main.player.Powers.Power4 = 0;
                    Board.board.Statistics.Power4++;
                    GameObject powerObject =
                        PoolManager.Pools["BoardItems"].Spawn("Power4", PowerSprite.transform.position, Quaternion.identity).gameObject;
                    // Unlike powers 1 and 3, this effect also receives the focused token itself.
                    powerObject.GetComponent<HammerUse>().UsePower(PowerSprite.transform.position, Board.board.TokenEmFoco);
                }
                PowerSprite.transform.position = OriginalPosition;
                Dragging = false;
                PoderAtivo = null;
            }
        }
    }

    public void ShowInfo()
    {
        //Esconde os outros Forçadamente xD
        if (LeanTween.isTweening(LevelInterface.instance.Power1.InfoBar.gameObject))
            LevelInterface.instance.Power1.HideInfo(0);
        if (LeanTween.isTweening(LevelInterface.instance.Power2.InfoBar.gameObject))
            LevelInterface.instance.Power2.HideInfo(0);
        if (LeanTween.isTweening(LevelInterface.instance.Power3.InfoBar.gameObject))
            LevelInterface.instance.Power3.HideInfo(0);
        if (LeanTween.isTweening(LevelInterface.instance.Power4.InfoBar.gameObject))
            LevelInterface.instance.Power4.HideInfo(0);

        // Opens only if the panel is hidden and the slot is not ready: it starts turned to 270
        // degrees on Y, swings to 0 over 0.5 s, then Hide schedules the close.
        if (!InfoBar.gameObject.activeSelf)
            if (PowerSprite.SortingOrder == 0)
            {
                InfoBar.gameObject.SetActive(true);
                InfoBar.transform.localEulerAngles = new Vector3(0, 270, 0);
                LeanTween.rotateY(InfoBar.gameObject, 0, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(Hide);
            }
    }

    private void Hide()
    {
        HideInfo(3);
    }

    /// <summary>
    /// With delay 0 any running tween is cancelled and the panel turns to -90 in 0.1 s; otherwise
    /// it waits delay seconds and turns over 0.5 s. SetActiveFalse hides it at the end, so after
    /// ShowInfo a panel stays open 3 s and closes in 0.5 s.
    /// </summary>
    private void HideInfo(float delay = 3)
    {
        if (delay == 0)
            if (LeanTween.isTweening(InfoBar.gameObject))
                LeanTween.cancel(InfoBar.gameObject);

        LeanTween.rotateY(InfoBar.gameObject, -90, delay == 0 ? 0.1f : 0.5f).setEase(LeanTweenType.easeInBack).setDelay(delay).
            setOnComplete(SetActiveFalse);
    }

    private void SetActiveFalse()
    {
        InfoBar.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        float Lerp = 0;

        switch (PowerUp)
        {
            case 1:
                // The cast forces float division: Power1 = 3 with Power1ToUnlock = 5 gives 0.6, so
                // the label reads 2 and the fill shows 60% of its height; integer division would
                // give 0.
                Lerp = (float) Main.main.player.Powers.Power1/Main.main.player.Powers.Power1ToUnlock;
                if (Lerp < 1)
                {
                    labelQtde.renderer.enabled = true;
                    labelQtde.SetText("{0}", Main.main.player.Powers.Power1ToUnlock - Main.main.player.Powers.Power1);
                    // While not full, the drag is cancelled on every fixed step, which also stops
                    // a bar mid-drag once its counter has been spent.
                    Dragging = false;
                    PowerSprite.transform.position = OriginalPosition;
                }
                else
                {
                    // The label is still visible only on the first full step after charging, so
                    // the ready sound plays once per charge.
                    if (labelQtde.renderer.enabled) SoundManager.PlaySFX("sfx-powerup-ready");
                    labelQtde.renderer.enabled = false;
                }
                break;
            case 2:
                Lerp = (float) Main.main.player.Powers.Power2/Main.main.player.Powers.Power2ToUnlock;
                if (Lerp < 1)
                {
                    labelQtde.renderer.enabled = true;
                    labelQtde.SetText("{0}", Main.main.player.Powers.Power2ToUnlock - Main.main.player.Powers.Power2);
                    Dragging = false;
                    PowerSprite.transform.position = OriginalPosition;
                }
                else
                {
                    if (labelQtde.renderer.enabled) SoundManager.PlaySFX("sfx-powerup-ready");
                    labelQtde.renderer.enabled = false;
                }
                break;
            case 3:
                Lerp = (float) Main.main.player.Powers.Power3/Main.main.player.Powers.Power3ToUnlock;

                if (Lerp < 1)
                {
                    labelQtde.renderer.enabled = true;
                    labelQtde.SetText("{0}", Main.main.player.Powers.Power3ToUnlock - Main.main.player.Powers.Power3);
                    Dragging = false;
                    PowerSprite.transform.position = OriginalPosition;
                }
                else
                {
                    if (labelQtde.renderer.enabled) SoundManager.PlaySFX("sfx-powerup-ready");
                    labelQtde.renderer.enabled = false;
                }
                break;
            case 4:
                Lerp = (float) Main.main.player.Powers.Power4/Main.main.player.Powers.Power4ToUnlock;
                if (Lerp < 1)
                {
                    labelQtde.renderer.enabled = true;
                    labelQtde.SetText("{0}", Main.main.player.Powers.Power4ToUnlock - Main.main.player.Powers.Power4);
                    Dragging = false;
                    PowerSprite.transform.position = OriginalPosition;
                }
                else
                {
                    if (labelQtde.renderer.enabled) SoundManager.PlaySFX("sfx-powerup-ready");
                    labelQtde.renderer.enabled = false;
                }
                break;
        }

        // Full width, height clipped to the fraction; Soma does not cap the counter, so Lerp can
        // exceed 1.
        FillBar.ClipRect = new Rect(0, 0, 1, Lerp);

        // Below full: translucent sprite, ready flag 0, UIItem enabled. The glow's Duration goes
        // back to 0 only if it still holds the -1 set while ready, leaving other values alone.
        if (Lerp < 1)
        {
            PowerSprite.color = new Color32(255, 255, 255, 150);
            PowerSprite.SortingOrder = 0;
            if (FillGlow.GetComponent<Glow>().Duration == -1) FillGlow.GetComponent<Glow>().Duration = 0;
            UIItem.enabled = true;
        }
        else
        {
            PowerSprite.color = new Color32(255, 255, 255, 255);
            PowerSprite.SortingOrder = 1;
            FillGlow.GetComponent<Glow>().Duration = -1;
            UIItem.enabled = false;
        }
    }

    /// <summary>
    /// Adds one charge to the slot picked by PowerUp and plays the fill glow; fill and ready state
    /// follow on the next FixedUpdate.
    /// </summary>
    public void Soma()
    {
        switch (PowerUp)
        {
            case 1:
                Main.main.player.Powers.Power1++;
                break;
            case 2:
                Main.main.player.Powers.Power2++;
                break;
            case 3:
                Main.main.player.Powers.Power3++;
                break;
            case 4:
                Main.main.player.Powers.Power4++;
                break;
        }
        FillGlow.GetComponent<Glow>().Play();
    }

    #region Variáveis

    public TMPro.TextMeshPro labelQtde; //Controla a visibilidade do uptext

    #endregion Variáveis
}

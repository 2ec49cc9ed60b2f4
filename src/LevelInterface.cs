/*
 * Runs the in-level HUD around the shared Board.board. FixedUpdate counts down the shuffle
 * cooldown and shows the moves or time panel for the player's GameMode. While playing with no
 * modal dialog open, it updates those counters and ends the level when moves or time run out. Hide
 * and Show slide the bars off and back on screen. Show's tweens call FadeIn, which fades the board
 * in and pops the four power bars up. The remaining methods are button handlers for the menu,
 * restart, garden, shuffle and options.
 */
using UnityEngine;

public class LevelInterface : MonoBehaviour
{
    /// <summary>
    /// Static handle set in Awake for other scripts to reach this HUD.
    /// </summary>
    public static LevelInterface instance;
	public tk2dCamera CameraInterface;

	public GameObject MovementsLeft;
	public TMPro.TextMeshPro MovementsLeftLabel;

	public bool Playing;
	public PowerBar Power1;
	public PowerBar Power2;
	public PowerBar Power3;
	public PowerBar Power4;

	public GameObject TimeLeft;
	public TMPro.TextMeshPro TimeLeftLabel;

	public GameObject formLevelCompleted;
	public GameObject formNoMovesLeft;
	public GameObject formTimeOver;

	public GameObject intefaceMovements;
	public GameObject interfaceGold;
	public GameObject interfaceTime;
	public TMPro.TextMeshPro labelLevel;
	public GameObject leftBar;
	public GameObject topBar;
	public GameObject formMenu;
	public tk2dClippedSprite Shuffle;
	/// <summary>
	/// Seconds of play needed before the shuffle button unlocks.
	/// </summary>
	public float ShuffleTimeToUnlock = 180;
	public float ShuffleTime = 0;
    public HintArrow HintArrow;

	public void Awake ()
	{
        instance = this;
		ShuffleTime = 0;
	}

	public bool ShuffleReady()
	{
		return ShuffleTime >= ShuffleTimeToUnlock;
	}

	public void FixedUpdate()
	{
		// Counting stops once the cooldown is reached. The ready sound plays on the tick whose
		// increment reaches the threshold.
		if (ShuffleTime <= ShuffleTimeToUnlock)
		{
			ShuffleTime += Time.fixedDeltaTime;
			if (ShuffleTime >= ShuffleTimeToUnlock)
			{
				SoundManager.PlaySFX("sfx-shuffle-ready");
			}
		}

		// Panel visibility is refreshed every tick, even when not playing.
		MovementsLeft.SetActive(Main.main.player.GameMode == GameMode.gmChallenge);
		TimeLeft.SetActive(Main.main.player.GameMode == GameMode.gmTimed);
		
		if (Playing)
		{
            // Counters and out-of-moves or out-of-time checks pause while any modal dialog is
            // open.
            if (Utils.ModalDialogs.Count == 0)
            {
                // Shuffle
                float v = 1 - (ShuffleTime / ShuffleTimeToUnlock);
                if (Shuffle.ClipRect.y != v) 
                {
                    Shuffle.ClipRect = new Rect(0, v, 1, 1);
                }
                // The clickable collider sits on the meter sprite's parent.
                Shuffle.transform.parent.collider.enabled = ShuffleTime >= ShuffleTimeToUnlock;

                // Movements

                if (Main.main.player.GameMode == GameMode.gmChallenge)
                {
                    MovementsLeftLabel.text = (Board.board.Info.MovementsLimit - Board.board.Statistics.Movements).ToString();
                    if (Board.board.Info.MovementsLimit - Board.board.Statistics.Movements <= 0)
                    {
                        // The no-moves dialog waits until Board.board.LastMovimentTickCount
                        // exceeds 1. Clearing Playing stops this check from firing again.
                        if (Board.board.LastMovimentTickCount > 1)
                        {
                            Playing = false;
                            Board.board.FadeOut();
                            Hide();
                            Utils.ShowDialog(formNoMovesLeft);
                        }
                    }
                }

                // Time

                if (Main.main.player.GameMode == GameMode.gmTimed)
                {
                    // The clamp keeps the display at 0:00 or above. With 125.7 s left it truncates
                    // to 125 and shows "2:05".
                    int timeLeft = Mathf.Clamp((int)(Board.board.Info.TimeLimit - Board.board.Statistics.TimePlaying), 0, 999999) ;
                    TimeLeftLabel.text = string.Format("{0}:{1:00}", timeLeft / 60, timeLeft % 60);
                    if (timeLeft <= 0)
                    {
                        Playing = false;
                        Board.board.FadeOut();
                        Hide();
                        Utils.ShowDialog(formTimeOver);
                    }
                }
            }
		}
		
		
	}

    public void Start()
    {
        // The localized "level" term is used as the format with the player's level. An analytics
        // event records the level start before play is enabled.
        labelLevel.SetText(I2.Loc.LocalizationManager.GetTermTranslation("level"), Main.main.player.Level);
        UnityEngine.Cloud.Analytics.UnityAnalytics.CustomEvent("LevelStarted", new System.Collections.Generic.Dictionary<string,object>{{"LevelNumber",Main.main.player.Level }});
        Playing = true;
    }

    /// <summary>
    /// The bars tween to fixed local coordinates 1000 off screen, not by an offset from where they
    /// are.
    /// </summary>
    public void Hide()
    {
        Power1.gameObject.SetActive(false);
        Power2.gameObject.SetActive(false);
        Power3.gameObject.SetActive(false);
        Power4.gameObject.SetActive(false);

        LeanTween.moveLocalX(leftBar, -1000, 0.5f).setEase(LeanTweenType.easeInQuad);
        LeanTween.moveLocalY(topBar, 1000, 0.5f).setEase(LeanTweenType.easeInQuad);
        LeanTween.moveLocalY(intefaceMovements, 1000, 0.5f).setEase(LeanTweenType.easeInQuad);
        LeanTween.moveLocalY(interfaceTime, 1000, 0.5f).setEase(LeanTweenType.easeInQuad);
        LeanTween.moveLocalY(interfaceGold, 1000, 0.5f).setEase(LeanTweenType.easeInQuad);
        SoundManager.PlaySFX("sfx-frame-show");
    }

    /// <summary>
    /// Each bar jumps 1000 away from its current spot and tweens back to it, so Show expects the
    /// bars to start at their resting positions.
    /// </summary>
    public void Show()
    {
        SoundManager.PlaySFX("sfx-frame-show");

        this.Power1.gameObject.SetActive(false);
        this.Power2.gameObject.SetActive(false);
        this.Power3.gameObject.SetActive(false);
        this.Power4.gameObject.SetActive(false);

        leftBar.transform.localPosition = new Vector3(leftBar.transform.localPosition.x - 1000, leftBar.transform.localPosition.y, leftBar.transform.localPosition.z);
        topBar.transform.localPosition = new Vector3(topBar.transform.localPosition.x, topBar.transform.localPosition.y +1000, topBar.transform.localPosition.z);
        intefaceMovements.transform.localPosition = new Vector3(intefaceMovements.transform.localPosition.x, intefaceMovements.transform.localPosition.y + 1000, intefaceMovements.transform.localPosition.z);
        interfaceTime.transform.localPosition = new Vector3(interfaceTime.transform.localPosition.x, interfaceTime.transform.localPosition.y + 1000, interfaceTime.transform.localPosition.z);
        interfaceGold.transform.localPosition = new Vector3(interfaceGold.transform.localPosition.x, interfaceGold.transform.localPosition.y + 1000, interfaceGold.transform.localPosition.z);

        LeanTween.moveLocalX(leftBar, leftBar.transform.localPosition.x + 1000, 1).setEase(LeanTweenType.easeOutQuint);
        // Four of these tweens call FadeIn on completion, so Board.board.FadeIn runs four times
        // and the power bars restart their pop-in each time.
        LeanTween.moveLocalY(topBar, topBar.transform.localPosition.y - 1000, 1.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(FadeIn);
        LeanTween.moveLocalY(intefaceMovements, intefaceMovements.transform.localPosition.y - 1000, 1.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(FadeIn);
        LeanTween.moveLocalY(interfaceTime, interfaceTime.transform.localPosition.y - 1000, 1.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(FadeIn);
        LeanTween.moveLocalY(interfaceGold, interfaceGold.transform.localPosition.y - 1000, 1.5f).setEase(LeanTweenType.easeOutQuint).setOnComplete(FadeIn);
    }

    private void FadeIn()
    {
        Board.board.FadeIn();
        this.Power1.gameObject.SetActive(true);
        this.Power2.gameObject.SetActive(true);
        this.Power3.gameObject.SetActive(true);
        this.Power4.gameObject.SetActive(true);

        // Zero scale first, so the power bars grow from nothing to full size over 0.5 s.
        this.Power1.transform.localScale = Vector3.zero;
        this.Power2.transform.localScale = Vector3.zero;
        this.Power3.transform.localScale = Vector3.zero;
        this.Power4.transform.localScale = Vector3.zero;

        LeanTween.scale(Power1.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBack);
        LeanTween.scale(Power2.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBack);
        LeanTween.scale(Power3.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBack);
        LeanTween.scale(Power4.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutBack);
    }

    public void RestartLevel()
    {
        Utils.CloseDialog(this.formMenu);
        Loading.instance.LoadLevel("level", LoadingStyle.ScreenLoading);
    }

    public void BackToGarden()
    {
        Utils.CloseDialog(this.formMenu);
        Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
    }

    public void Menu()
    {
        // Development builds skip the board instead of opening the pause menu.
        if (Debug.isDebugBuild)
        {
            Board.board.Skip();
        }
        else
        {
            Utils.ShowDialog(this.formMenu);
        }
    }

    public void Back()
    {
        Utils.CloseDialog(this.formMenu);
    }
    public void ShuffleUse()
    {
        // Resetting to 0 drops ShuffleTime under the threshold, so FixedUpdate starts counting
        // again and the button locks.
        ShuffleTime = 0;
        Board.board.Shuffle();
    }

    public void ChangeShowHelp(tk2dUIToggleButton button)
    {
        // Writes the toggle straight onto the saved player's ShowHelp flag. Nothing is saved here.
        Main.main.SaveData.player.ShowHelp = button.IsOn;
    }
    public void ShowOptions()
    {
        Utils.ShowDialog(Main.main.formOptions);
    }
}

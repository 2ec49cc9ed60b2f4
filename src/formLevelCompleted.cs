/*
 * Animates the level-completed screen. OnEnable logs the event, seeds Gold from the level's base
 * gold, publishes the instance for the objective rows and starts DoTheMagic. That coroutine fills
 * in the limits and counts up time played and moves. It adds leftover-time gold in timed mode and
 * leftover-move gold in challenge mode. It then shows up to four objective rows one step apart,
 * and finally reveals the Continue button. Update redraws the gold total every frame, and any key
 * sets Turbo to 5, which shortens the later waits and count-ups in DoTheMagic.
 */
using System;
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;
using UnityEngine.Cloud.Analytics;
using System.Collections.Generic;

public class formLevelCompleted : MonoBehaviour {
	public static formLevelCompleted instance;
	public float Gold;
	public ObjectiveCompleted[] Objectives;
	public GameObject btContinue;
	public TMPro.TextMeshPro labelMovementsGold;
	public TMPro.TextMeshPro labelTimeGold;
	public TMPro.TextMeshPro labelTitle;
	public TMPro.TextMeshPro lbLevelGold;
	public TMPro.TextMeshPro lbMoviments;
	public TMPro.TextMeshPro lbMovimentsLimit;
	public TMPro.TextMeshPro lbTime;
	public TMPro.TextMeshPro lbTimeLimit;
	public float Turbo = 1;

	// Use this for initialization
	void Start () {
		
	}

	void OnEnable()
	{
		UniRate.Instance.LogEvent(true);
		UnityAnalytics.CustomEvent("LevelCompleted", new Dictionary<string, object>
		{
			{"LevelNumber", Main.main.player.Level}
		});
		
		StartCoroutine("DoTheMagic",0.5f);
		
		Gold = Board.board.Info.LevelGold;
		// ObjectiveCompleted.Count reads this instance, but rows only start after their delays, so
		// setting it after starting the coroutine is early enough.
		instance = this;
		
		labelTitle.SetText(I2.Loc.LocalizationManager.GetTermTranslation("levelcompleted"),Main.main.player.Level);
	}

	public System.Collections.IEnumerator DoTheMagic()
	{
		labelTimeGold.gameObject.SetActive(false);
		labelMovementsGold.gameObject.SetActive(false);
		if (Main.main.player.GameMode == GameMode.gmTimed)
		{
			lbTimeLimit.text = String.Format("{0}:{1:00}", Board.board.Info.TimeLimit / 60, Board.board.Info.TimeLimit % 60);
		}
		else
		{	
			lbTimeLimit.text = I2.Loc.LocalizationManager.GetTermTranslation("NA");
		}

		if (Main.main.player.GameMode == GameMode.gmChallenge)
		{
			lbMovimentsLimit.text = Board.board.Info.MovementsLimit.ToString();
		}
		else
		{
			lbMovimentsLimit.text = I2.Loc.LocalizationManager.GetTermTranslation("NA");
		}
		
		btContinue.SetActive(false);
		yield return new WaitForSeconds(0.5f/Turbo);
		
		float LevelTime= 0;
		while (LevelTime < 1)
		{
			LevelTime = Mathf.Clamp(LevelTime + Time.deltaTime*Turbo, 0, 1);
			// Scaling the played seconds by the 0–1 progress makes the clock count up from 0:00
			// over about a second at Turbo 1.
			TimeSpan TS = TimeSpan.FromSeconds(Board.board.Statistics.TimePlaying*LevelTime);
			lbTime.text = String.Format("{0}:{1:D2}",TS.Minutes,TS.Seconds);
			SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue);
			yield return null;
		}

		yield return new WaitForSeconds(0.3f/Turbo);
		if (Main.main.player.GameMode == GameMode.gmTimed)
		{
			// The bonus is a third of the unused seconds, rounded up; e.g. a 120 s limit finished
			// in 100 s gives ceil(20/3) = 7 gold.
			int TimeGold = Mathf.CeilToInt((Board.board.Info.TimeLimit-Board.board.Statistics.TimePlaying)/3f);
			labelTimeGold.SetText("+{0}",TimeGold);
			Gold += TimeGold;
			SoundManager.PlaySFX("sfx-frame-show", false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck);
			
			labelTimeGold.gameObject.SetActive(true);
			labelTimeGold.transform.localScale = Vector3.zero;

			LeanTween.scale(labelTimeGold.gameObject,Vector3.one,0.5f/Turbo).setEase(LeanTweenType.easeInOutBounce);
		}

		float Movements = 0;
		while (Movements < 1)
		{
			Movements = Mathf.Clamp(Movements + Time.deltaTime*Turbo, 0, 1);
			// Below 1 the shown count is rounded from the fraction; at 1 the exact total is
			// printed.
			if (Movements < 1)
			{
				lbMoviments.text = (Mathf.RoundToInt(Board.board.Statistics.Movements*Movements)).ToString();
			}
			else
			{
				lbMoviments.text = Board.board.Statistics.Movements.ToString();
			}
			SoundManager.PlayCappedSFX(SoundManager.Load("sfx-results-number-increase"), "number", float.MaxValue, float.MaxValue);
			yield return null;
		}

		yield return new WaitForSeconds(0.3f/Turbo);
		if (Main.main.player.GameMode == GameMode.gmChallenge)
		{
			// The bonus is one gold per unused move; e.g. a limit of 30 with 24 moves used gives
			// 6.
			int MovementsGold = Mathf.CeilToInt(Board.board.Info.MovementsLimit-Board.board.Statistics.Movements);
			labelMovementsGold.SetText("+{0}",MovementsGold);
			Gold += MovementsGold;
			SoundManager.PlaySFX("sfx-frame-show", false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck);
			
			labelMovementsGold.gameObject.SetActive(true);
			labelMovementsGold.transform.localScale = Vector3.zero;
			LeanTween.scale(labelMovementsGold.gameObject,Vector3.one,0.5f/Turbo).setEase(LeanTweenType.easeInOutBounce);
		}

		// Delay grows by 1/Turbo for each shown row, so every ObjectiveCompleted pops in one step
		// after the previous one; it is reused for the final wait before Continue.
		float Delay = 0.5f/Turbo;
		int ObjectiveIndex = 0;
		
		//Token 1-5
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.Token1);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.Token2);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.Token3);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.Token4);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.Token5);
		
		//Special 1- 5
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.SpecialToken1);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.SpecialToken2);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.SpecialToken3);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.SpecialToken4);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.SpecialToken5);
		
		//Butterfly & seed
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.Butterfly);
		CheckObjective (ref ObjectiveIndex, ref  Delay, Board.board.Objectives.Seed);

		// Slots up to index 3 that CheckObjective left unused are shrunk away.
		while (ObjectiveIndex < 4)
		{
			Objectives[ObjectiveIndex].Hide();
			ObjectiveIndex++;
		}
		
		yield return new WaitForSeconds(Delay + 1.5f/Turbo);

		btContinue.SetActive(true);
		btContinue.transform.localScale = Vector3.zero;
		LeanTween.scale(btContinue,Vector3.one,0.5f/Turbo).setEase(LeanTweenType.easeOutBounce);
		
		SoundManager.PlaySFX("sfx-frame-show", false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck);
	}

	/// <summary>
	/// Fills the next free row only for objectives with Qtde above zero, and advances both the slot
	/// index and the stagger delay passed by reference.
	/// </summary>
	void CheckObjective(ref int ObjectiveIndex, ref float Delay, BoardObjective _objective)
	{
		if (_objective.Qtde > 0)
		{
			Objectives[ObjectiveIndex].Show(_objective.LevelObjective.ObjectiveSprite.CurrentSprite.name,Delay,_objective.Qtde,_objective.Gold());
			Delay += 1.0f/Turbo;
			ObjectiveIndex++;
		}
	}

	// Update is called once per frame
	void Update () {
		lbLevelGold.text = " x " + (int)Gold;
		// Holding any key switches to Turbo 5; nothing shown resets it to 1.
		if (Input.anyKey)
		{
			Turbo = 5;
		}
	}
}

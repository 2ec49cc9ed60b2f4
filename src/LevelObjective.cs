/*
 * Shows one HUD row for a board objective. Set links the row and its BoardObjective in both
 * directions and records how many remain. Each physics step eases the shown number toward the live
 * remaining count at 20 units per second. Once nothing remains, the row swaps the count for a
 * completed marker and plays a sound.
 */
using UnityEngine;

public class LevelObjective : MonoBehaviour
{
    public BoardObjective Objective;
    public tk2dSprite ObjectiveSprite;
    public TMPro.TextMeshPro label;
    public GameObject Completed;
	public float Value;

    void Start()
    {

    }


    void FixedUpdate()
    {
        // Remaining is the target minus the completed count; for example, Qtde 10 and
        // QtdeCompleted 7 give 3.
        int objFalta = Objective.Qtde - Objective.QtdeCompleted;
        if (Value > objFalta)
        {
            // The clamp stops the step at the target instead of overshooting. For example, with a
            // 0.02 s fixed step the value moves 0.4 per step, so going from 5 toward 3 takes five
            // steps and lands exactly on 3.
            Value = Mathf.Clamp(Value - Time.fixedDeltaTime*20f, objFalta, Value);
        }

        if (Value < objFalta)
        {
            Value = Mathf.Clamp(Value + Time.fixedDeltaTime*20f, Value, objFalta);
        }

        label.text = " x " + (int) Value;
        if (Value < 0)
        {
            Value = 0;
            label.text = " x 0";
        }

        if (Value <= 0)
        {
            label.gameObject.SetActive(false);
			// The sound plays only on the step where the marker turns on, not on every step while
			// it stays on.
			if(!Completed.gameObject.activeSelf) 
				SoundManager.PlaySFX("sfx_objective_completed");
            Completed.gameObject.SetActive(true);
        }
        else
        {
            label.gameObject.SetActive(true);
            Completed.gameObject.SetActive(false);
        }

    }

	public void Set(string spriteId, BoardObjective _objective)
	{
        Objective = _objective;
        _objective.LevelObjective = this;
        this.ObjectiveSprite.SetSprite(spriteId);
		// Starting Value at the remaining count makes the row open on its real number instead of
		// counting up from zero.
		Value = Objective.Qtde - Objective.QtdeCompleted;
	}

    public void Glow()
    {
        // The pulse is skipped while any tween runs on this object, so repeated calls do not
        // stack.
        if (!LeanTween.isTweening(this.gameObject))
        {
            LeanTween.scale(this.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.3f).setEase(LeanTweenType.easeInOutBounce).setLoopPingPong().setRepeat(2);
        }
    }
}

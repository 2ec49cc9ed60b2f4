/*
 * Shows one objective row on the level-completed form. Show sets the sprite and pops the row in
 * after a delay. Count then runs for about half a second, raising the shown quantity from 0 to
 * Total while adding Gold into formLevelCompleted.instance.Gold in step. Hide only shrinks the row
 * to zero scale.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveCompleted : MonoBehaviour {
	public tk2dSprite spriteObjective;
	public TMPro.TextMeshPro labelQtde;
	public int Total;
	public int Gold;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Show(string _sprite,float _delay,int _total, int _gold)
	{
		spriteObjective.SetSprite(_sprite);
		gameObject.transform.localScale = Vector3.zero;
		gameObject.SetActive(true);

		LeanTween.scale(gameObject,Vector3.one,0.2f).setDelay(_delay).setEase(LeanTweenType.easeInOutBack).setOnComplete(Magic);
		Total = _total;
		Gold = _gold;
	}

	void Magic()
	{
		StartCoroutine("Count");
	}

	public IEnumerator Count()
	{
		float Value = 0;
		// Starting from the form's current gold lets several rows add their shares in turn; e.g.
		// 10 gold with Gold 6 reads 13 at Value 0.5.
		float InitialGold = formLevelCompleted.instance.Gold;
		while (Value < 1)
		{
			// Adding twice deltaTime finishes in about 0.5 seconds, and the clamp makes the last
			// frame land exactly on Total.
			Value = Mathf.Clamp(Value + Time.deltaTime*2, 0, 1);
			labelQtde.text = " x" + ((int)(Total*Value));
			SoundManager.PlayCappedSFX("sfx-results-number-increase", "number", float.MaxValue, float.MaxValue);
			formLevelCompleted.instance.Gold = Mathf.Lerp(InitialGold,InitialGold + Gold,Value);
			yield return null;
		}
	}
	
	public void Hide()
	{
		gameObject.transform.localScale = Vector3.zero;
	}
}

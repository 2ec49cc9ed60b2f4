/*
 * Reveals a TextMeshPro label character by character inside a dialog frame: SetText loads the text
 * with nothing visible and pops the frame in, and Update raises the visible count once delay has
 * run out.
 */
using UnityEngine;

public class SpeakDialog : MonoBehaviour {

    public TMPro.TextMeshPro Label;

	public int TextSize;

	public float delay;

    public tk2dSlicedSprite Dialog;

	public bool AutoPlay;

    public string text
    {
        get
        {
            return Label.text;
        }
        set
        {
            SetText(value);
        }
    }
	#region LerpValues

	public float maxVisibleCharacters = -1;
	
	#endregion

	// Use this for initialization
	void Start () {
		
		if (AutoPlay) {
            SetText(Label.text, delay);
		}
		

	}
	
	// Update is called once per frame
	void Update () {
		
		
		delay -= Time.deltaTime;

		if (delay <= 0) {
			
			// The field holds a 0 to 1 fraction grown by deltaTime, so any text takes one second:
			// 40 characters show 10 after 0.25 s.
			maxVisibleCharacters = Mathf.Clamp (maxVisibleCharacters + Time.deltaTime, 0f, 1f);
			
			Label.maxVisibleCharacters = ((int)(Mathf.Lerp (0f, TextSize, maxVisibleCharacters)));
		}
		
	}

    public void SetText(string _text, float _delay = 0.6f)
    {
        delay = _delay;
        Label.text = _text;
        Label.maxVisibleCharacters = 0;
        TextSize = _text.Length;

        maxVisibleCharacters = 0;

    
        Dialog.gameObject.transform.localScale = Vector3.zero;

        // The frame grows from zero to full size over 0.5 s after a 0.5 s wait.
        LeanTween.scale(Dialog.gameObject, Vector3.one, 0.5f).setDelay(0.5f).setEase(LeanTweenType.easeOutBack);

    }
}

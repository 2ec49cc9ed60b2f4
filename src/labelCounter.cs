/*
 * Shows a number in a label. Each time Value is set, the label tweens from the previous value to
 * the new one over one second, except that the first set is shown at once.
 */
using UnityEngine;

public class labelCounter : MonoBehaviour {
	private bool Started;
	public string StringFormat;
	private float _oldvalue; 
	private float _value;
	public TMPro.TextMeshPro label;

	public float Value
	{
		set
		{ 
			_oldvalue = _value;
			_value = value;
			if (!Started)
			{
				Started = true;
				updatelabel(_value);
			}
			else
			{		
				if (_oldvalue != _value)
				{
					LeanTween.value(gameObject,updatelabel,_oldvalue,_value, 1).setEase(LeanTweenType.easeInSine);
				}
			}
		}
	}
	
	void updatelabel(float _value)
	{
		// With a format string the float is formatted; otherwise it is rounded up, so 2.1 shows 3.
		if (StringFormat != string.Empty)
		{
			label.text = string.Format(StringFormat,_value);
		}
		else
		{
			label.text = Mathf.CeilToInt(_value).ToString();
		}
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

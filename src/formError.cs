/*
 * Keeps the last-awakened instance and shows a text message as a dialog through Utils.ShowDialog.
 */
using UnityEngine;

public class formError : MonoBehaviour {
	public static formError instance;
	public TMPro.TextMeshPro message;

	void Awake()
	{
		instance = this;
	}

	void Update () {
		
	}

	public void Show(string text)
	{
		message.text = text;
		Utils.ShowDialog(gameObject, 0.0f);
	}
}

using UnityEngine;
using Object = UnityEngine.Object;

public class formMenu : MonoBehaviour {
	public tk2dUIItem btOptions;


	// Use this for initialization
	void Start () {
		// Subscribed once in Start and never removed in this class.
		btOptions.OnReleaseUIItem += Options;
	}

	private void Options(tk2dUIItem obj)
	{
		Utils.ShowDialog(Main.main.formOptions,0);
	}

	// Update is called once per frame
	void Update () {
		
	}
}

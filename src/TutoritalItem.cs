/*
 * Fades a tutorial sprite in over about one second each time it is enabled, and registers it in
 * the shared LevelTutorial.Items list. Some fades it out and then deactivates it, and that
 * deactivation removes it from the list.
 */
using UnityEngine;
using System.Collections;

public class TutoritalItem : MonoBehaviour {
	public tk2dSprite sprite;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnEnable()
	{
		LevelTutorial.Items.Add(this);
		StartCoroutine(FadeIn());
	}

	public void Some()
	{
		StartCoroutine(FadeOut());
	}
	
	void OnDisable()
	{
		LevelTutorial.Items.Remove(this);
	}

	public IEnumerator FadeIn()
	{
		float alfa = 0;
		while (alfa < 1)
		{
			alfa = Mathf.Clamp(alfa + Time.deltaTime, 0, 1);
			// Only alpha changes; the sprite's own RGB is kept.
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,alfa);
			yield return null;
		}
	}

	public IEnumerator FadeOut()
	{
		float alfa = 1;
		while (alfa > 0)
		{
			alfa = Mathf.Clamp(alfa - Time.deltaTime, 0, 1);
			sprite.color = new Color(sprite.color.r,sprite.color.g,sprite.color.b,alfa);
			yield return null;
		}
		gameObject.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}
}

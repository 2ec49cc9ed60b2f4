/*
 * Drives the challenge-mode moves display. Each frame it computes the fraction of moves used,
 * eases two radial sprites toward it, and shows the moves left. It pulses the ring with a glow
 * whenever the fraction changes. In other modes the label is hidden and the first radial is reset
 * to zero.
 */
using UnityEngine;

public class interfaceMovements : MonoBehaviour {
	public TMPro.TextMeshPro labelMoviments;
	public tk2dRadialSprite radial;
	public tk2dRadialSprite radial2;
	public float MovimentAnim;
	public float oldMoviment;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Main.main.player.GameMode == GameMode.gmChallenge)
		{
			
			float newValue = Board.board.Statistics.Movements/(float)Board.board.Info.TotalMovimentos;
			
			if (oldMoviment != newValue)
			{
				LeanTween.scale(radial.gameObject,new Vector3(1.1f,1.1f,1.1f),0.3f).setEase(LeanTweenType.easeInOutSine);
				LeanTween.scale(radial.gameObject,new Vector3(1f,1f,1f),0.3f).setEase(LeanTweenType.easeInOutSine).setDelay(0.3f);
				// With fewer than 10 moves left, e.g. 30 total and 21 used, the glow keeps
				// looping.
				if (Board.board.Info.TotalMovimentos - Board.board.Statistics.Movements < 10)
				{
					radial2.GetComponent<Glow>().Play(-1.0f); // Infinite loop
				}
				else
				{
					radial2.GetComponent<Glow>().Play(0.6f); // TimeOut
				}
			}
			oldMoviment = newValue;

			if (MovimentAnim < newValue)
			{
				// Increases move at 0.2 per second, so filling the whole ring takes five seconds.
				MovimentAnim = Mathf.Clamp(MovimentAnim + Time.deltaTime/5,0, newValue);
			}
			else
			if (MovimentAnim > newValue)
			{
				// Because the clamp's upper bound is newValue, a decrease lands on the new value
				// almost at once.
				MovimentAnim = Mathf.Clamp(MovimentAnim - Time.deltaTime/5,0, newValue);
			}

			radial.SetValue(MovimentAnim);
			radial2.SetValue(MovimentAnim);
			labelMoviments.text = (Board.board.Info.TotalMovimentos - Board.board.Statistics.Movements).ToString();
			labelMoviments.renderer.enabled = true;
		}
		else
		{
			labelMoviments.renderer.enabled = false;
			radial.SetValue(0);
		}
	}
}

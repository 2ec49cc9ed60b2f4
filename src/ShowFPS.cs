using TMPro;
using UnityEngine;

public class ShowFPS : MonoBehaviour
{
		private float updateInterval = 0.5f;
		/// <summary>
		/// Each frame adds timeScale divided by deltaTime, so the label shows the average
		/// instantaneous rate, scaled by game speed.
		/// </summary>
		private float accum = 0; // FPS accumulated over the interval
		private int frames = 0; // Frames drawn over the interval
		private float timeleft; // Left time for current interval
		public TextMeshPro Label;

		void Start ()
		{
				timeleft = updateInterval;
		}

		void Update ()
		{
				timeleft -= Time.deltaTime;
				accum += Time.timeScale / Time.deltaTime;
				++frames;
			
				// Interval ended - update GUI text and start new interval
				if (timeleft <= 0.0) {
						// For example, 30 frames summing to 1800 give 60.00.
						Label.text = "" + (accum / frames).ToString ("f2");
						timeleft = updateInterval;
						accum = 0.0F;
						frames = 0;
				}
		}
}

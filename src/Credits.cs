/*
 * Scrolls the credits object straight up from MinY to MaxY over CreditsTime seconds, then goes
 * back to the last loaded level. This happens either on a mouse click or about two seconds after
 * the scroll ends.
 */
using UnityEngine;
using System;

public class Credits : MonoBehaviour
{
    public int MinY;
    public int MaxY;
    public int CreditsTime;

    public float Pause;

    private float TickCount;
    public GameObject Scroll;
    public TMPro.TextMeshPro LabelVersion;

	void Start ()
    {
        LabelVersion.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("version"), Main.Version);
	}

	void Update ()
    {
        TickCount += Time.deltaTime;
        // Vector3.Lerp clamps its fraction to 0..1, so the scroll holds at MaxY once TickCount
        // passes CreditsTime. With CreditsTime 60, after 30 seconds it sits halfway.
        Scroll.transform.position = Vector3.Lerp(  new Vector3( 0, MinY, 0), new Vector3( 0, MaxY, 0), TickCount / CreditsTime);
        if (Input.GetMouseButtonUp(0))
        {
            if (!Loading.instance.LoadingNow)
            {
                Loading.instance.LoadLevel(Loading.LastLevelLoaded, LoadingStyle.ScreenLoading);
            }
        }
        if (TickCount > CreditsTime)
        {
            if (!Loading.instance.LoadingNow)
            {
                // Pause starts from its inspector value, so the wait after the scroll is 2 seconds
                // minus that value.
                Pause += Time.deltaTime;
                if (Pause > 2)
                {                    
                    Loading.instance.LoadLevel(Loading.LastLevelLoaded, LoadingStyle.ScreenLoading);
                }
            }
        }
	}
}

/*
 * Plays a timed intro: Start schedules seven panels to pop in and out on fixed LeanTween delays,
 * and Update counts elapsed seconds. After 35 seconds, Update fades to black and hands off to the
 * "garden" scene through the Loading singleton. OnVideoStart starts the voice-over and resets the
 * counter, so the 35 seconds are measured from that call once it happens. The panel schedule is
 * set once in Start and is not restarted by OnVideoStart.
 */
using UnityEngine;
using MediaKit;


public class Intro : MonoBehaviour
{

    public GameObject Video;
    public float VideoTime = 0f;
    public bool Completed;
    public SpriteFadeInOut Black;
    public AudioSource VoiceOver;
    public TMPro.TextMeshPro TimeLabel;

    /// <summary>
    /// Set in Start; holds the most recently started Intro.
    /// </summary>
    public static Intro instance;

    public GameObject intro1;
    public GameObject intro2;
    public GameObject intro3;
    public GameObject intro4;
    public GameObject intro5;
    public GameObject intro6;
    public GameObject intro7;

    void Start()
    {
        // Assigned before the tweens are queued, so other code can reach this object as soon as
        // Start has run.
        instance = this;
    
        // Each panel starts at zero scale, so it stays hidden until its delayed tween grows it.
        intro1.transform.localScale = Vector3.zero;
        intro2.transform.localScale = Vector3.zero;
        intro3.transform.localScale = Vector3.zero;
        intro4.transform.localScale = Vector3.zero;
        intro5.transform.localScale = Vector3.zero;
        intro6.transform.localScale = Vector3.zero;
        intro7.transform.localScale = Vector3.zero;

        // Each panel grows over 0.2 s at its own delay, and a matching 0.01 s tween below shrinks
        // it again. For example, intro2 appears at 3 s and vanishes at 7.3 s, just before intro3
        // appears at 7.6 s.
        LeanTween.scale(intro1, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(0.03f);
        LeanTween.scale(intro2, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(3f);
        LeanTween.scale(intro3, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(7.6f);
        LeanTween.scale(intro4, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(11.8f);
        LeanTween.scale(intro5, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(17);
        LeanTween.scale(intro6, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(22);
        LeanTween.scale(intro7, Vector3.one, 0.2f).setEase(LeanTweenType.easeInSine).setDelay(28);

        // Hide times sit a little before the next panel's show time, so two panels are never
        // visible together; intro7 hides at 33 s, before the 35 s exit.
        LeanTween.scale(intro1, Vector3.zero, 0.01f).setDelay(2.7f);
        LeanTween.scale(intro2, Vector3.zero, 0.01f).setDelay(7.3f);
        LeanTween.scale(intro3, Vector3.zero, 0.01f).setDelay(11.5f);
        LeanTween.scale(intro4, Vector3.zero, 0.01f).setDelay(16.7f);
        LeanTween.scale(intro5, Vector3.zero, 0.01f).setDelay(21.7f);
        LeanTween.scale(intro6, Vector3.zero, 0.01f).setDelay(27.7f);
        LeanTween.scale(intro7, Vector3.zero, 0.01f).setDelay(33);

    }


    void Update()
    {
        // Completed latches, so the fade and the scene change are triggered only once.
        if (!Completed)
        {
            VideoTime += Time.deltaTime;
            if (VideoTime > 35)
            {
                Completed = true;
                Black.gameObject.SetActive(true);
                // QuitGarden is passed as the fade's callback, so it runs after the fade rather
                // than at once.
                Black.FadeIn(QuitGarden);
            }
        }
    }

    public void OnVideoStart()
    {
        VoiceOver.Play();
        VideoTime = 0;
    }

    void QuitGarden()
    {
        // Video and voice-over are stopped before the load starts, so neither keeps playing over
        // the loading screen.
        Video.GetComponent<VideoPlayer>().Play = false;
        VoiceOver.Stop();
        Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
    }
}

/*
 * Handles scene changes behind an overlay. LoadLevel blocks UI input, clears modal dialogs,
 * remembers the current scene and fades in black and logo. It then starts a coroutine that waits
 * one second, begins an async load with activation held back, and releases it once a smoothed
 * progress value reaches 0.9. Update hides the overlay once LoadingNow clears. The static
 * LevelToLoad lets the "loading" scene resume a pending load in Awake.
 */
using System.Runtime;
using UnityEngine;
using System.Collections;
using I2.Loc;
using MediaKit;

public class Loading : MonoBehaviour
{
    /// <summary>
    /// Static, so it survives scene changes; Awake reads it to resume a load in the "loading"
    /// scene.
    /// </summary>
    public static string LevelToLoad = string.Empty;
    public static string LastLevelLoaded = "mainmenu";
    public static Loading instance;
    public GameObject Background;
    public GameObject Black;
    public bool LoadingNow;
    public LoadingStyle LoadingStyle;
    public ParticleSystem SnowParticle;
    public SpriteFadeInOut SpriteFadeInOutBlack;
    public SpriteFadeInOut SpriteFadeInOutLogo;
    public TMPro.TextMeshPro label;
    public string LoadingText;

    public void Awake()
    {
        // LoadLevel is called here before instance is assigned, so it runs on this object
        // directly.
        if (LevelToLoad != string.Empty && Application.loadedLevelName == "loading")
        {
            LoadLevel(LevelToLoad, LoadingStyle.ScreenLoading);
        }
        instance = this;
    }


    void OnEnable()
    {
        LoadingText = LocalizationManager.GetTermTranslation("loading");
        label.text = LoadingText + "...";
        // The dots animation runs only while the overlay is enabled and is stopped in OnDisable.
        StartCoroutine("UpdateLabel");
    }
    void OnDisable()
    {
        StopCoroutine("UpdateLabel");
    }

    public void LoadLevel(string _name, LoadingStyle _style)
    {
        Main.main.SetBlockedUITickCount(100);
        Utils.ModalDialogs.Clear();
        LastLevelLoaded = Application.loadedLevelName;
        LevelToLoad = _name;
        gameObject.SetActive(true);
        Black.SetActive(true);

        SpriteFadeInOutBlack.FadeIn();
        SpriteFadeInOutLogo.FadeIn();

        label.gameObject.SetActive(false);
        // The label appears one second after the overlay, matching the wait in LoadLevelNow.
        Invoke("ShowLabel", 1f);
        LoadingNow = true;
        StartCoroutine(LoadLevelNow(LevelToLoad, _style));
    }


    void ShowLabel()
    {
        label.gameObject.SetActive(true);
    }
    IEnumerator LoadLevelNow(string _name, LoadingStyle _style)
    {
        yield return new WaitForSeconds(1f);

        AsyncOperation async = Application.LoadLevelAsync(_name);
        // With activation held, Unity keeps the old scene and caps async progress at 0.9, which is
        // why the loop below stops at 0.9.
        async.allowSceneActivation = false;


        float progress = 0f;
        while (progress < 0.9f)
        {
            if (progress < async.progress)
            {
                // Progress rises by at most 0.01 per 0.01 s wait. That makes 90 steps, so the bar
                // takes at least about 0.9 s even when loading finishes sooner.
                progress += 0.01f;

            }
            yield return new WaitForSeconds(0.01f);
        }


        async.allowSceneActivation = true;
        LoadingNow = false;
        // Clears the UI block set in LoadLevel.
        Main.main.BlockedUITickCount = 0;
    }

    IEnumerator UpdateLabel()
    {
        while (true)
        {
            // Cycles through one, two, three and then none of the three dots added in OnEnable,
            // changing every 0.1 s.
            label.maxVisibleCharacters = LoadingText.Length + 1;
            yield return new WaitForSeconds(0.1f);
            label.maxVisibleCharacters = LoadingText.Length + 2;
            yield return new WaitForSeconds(0.1f);
            label.maxVisibleCharacters = LoadingText.Length + 3;
            yield return new WaitForSeconds(0.1f);
            label.maxVisibleCharacters = LoadingText.Length;
            yield return new WaitForSeconds(0.1f);
        }
    }


    void Update()
    {
        // Rewritten every frame while the overlay is active, replacing the value of 100 set in
        // LoadLevel.
        Main.main.BlockedUITickCount = 0.1f;
        if (!LoadingNow)
        {
            gameObject.SetActive(false);
        }
    }
}

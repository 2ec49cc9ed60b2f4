/*
 * Loads the main menu scene in the background with scene activation held back, and grows a
 * progress bar toward the real load progress. Once the bar is full it swaps the label for a
 * continue prompt. A mouse press then fades to black, and ExitNow lets the finished scene switch
 * in.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class LoadingScreen : MonoBehaviour
{
    public TMPro.TextMeshPro label;
    public TMPro.TextMeshPro labelcontinue;
    public string LoadingText;
    public GameObject MainObject;
    public tk2dSlicedSprite Progress;

    public bool ClickToContinue;
    private AsyncOperation async = null;

    public SpriteFadeInOut Black;

    private void Start()
    {
        MainObject.gameObject.SetActive( true );
        LoadingText = LocalizationManager.GetTermTranslation( "loading" );
        label.text = LoadingText + "...";
        StartCoroutine( LoadMainMenu() );
        Black.gameObject.SetActive( true );
    }

    void Update()
    {
        if ( ClickToContinue )
        {
            if ( Input.GetMouseButton( 0 ) )
            {
                ClickToContinue = false;
                Black.FadeIn( ExitNow );
            }
        }
    }

    public void ExitNow()
    {        
        Loading.LevelToLoad = "mainmenu";
        async.allowSceneActivation = true;
    }

    private IEnumerator LoadMainMenu()
    {
        Progress.dimensions = new Vector2( 40, 48 );
        async = Application.LoadLevelAsync( "mainmenu" );
        // Holding activation keeps the loaded scene from replacing this one until ExitNow
        // re-enables it after the fade.
        async.allowSceneActivation = false;

        Black.FadeOut();

        yield return new WaitForSeconds( 1f );

        float currentLoadingValue = 0;
        // Unity stops reporting progress at 0.9 while activation is held, so the loop ends there.
        // It steps 0.01 each tick, only while behind the real progress.
        while ( currentLoadingValue < 0.9f )
        {
            if ( currentLoadingValue < async.progress )
                currentLoadingValue += 0.01f;
            yield return new WaitForSeconds( 0.01f );

            // The width grows from 40 at zero to 40 + 260 * 0.9 = 274 when the loop ends, and is
            // then set to the full 300.
            Progress.dimensions = new Vector2( 40 + ( 260 ) * currentLoadingValue, 48 );
        }

        async.allowSceneActivation = false;
        Progress.dimensions = new Vector2( 300, 48 );
        label.gameObject.SetActive( false );
        labelcontinue.gameObject.SetActive( true );
        ClickToContinue = true;
    }
}

/*
 * Runs the HUD of a memory minigame. The panel starts 300 units low behind a start card, and
 * StartLevelOk raises it and sets Playing once the card leaves. Each physics step shows the
 * remaining pairs, advances a skip timer that unlocks at 120 seconds, and checks whether Items has
 * emptied. Completion pays gold or a power fill, marks this scene's minigame done and saves. Skip,
 * SkipYes and SkipNo let the player mark it done without finishing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemoryHUD : MonoBehaviour {

    public static MemoryHUD instance;
	public float CannotClick;
    public bool Completed;
    public List<MemoryItem> Items = new List<MemoryItem>();
    public GameObject LevelCompleted;
    public GameObject LevelSkip;
    public GameObject LevelStart;
    public bool Playing;
    public HOReward Reward;
    public MemoryItem Selected;
    public tk2dClippedSprite SkipSprite;
    public float SkipTime;
    public tk2dUIItem btSkip;
    public TMPro.TextMeshPro memoryText;
    public string TextTag;

    void Awake()
    {
        instance = this;
    }

	void Start () {
        SkipTime = 0;
        // LevelSkip starts 1000 units below its place. Skip raises it by 1000 and SkipNo lowers it
        // again.
        LevelSkip.gameObject.transform.Translate( 0, -1000, 0 );
        TextTag = I2.Loc.LocalizationManager.GetTermTranslation( Application.loadedLevelName + "text" );
        StartLevel();
    }
	
	void FixedUpdate () {
		CannotClick -= Time.fixedDeltaTime;
        // The translated text shows Items.Count / 2; for example, 12 items left reads as 6.
        memoryText.SetText( TextTag, Items.Count / 2 );
        if ( !Completed ) 
        {
            bool levelCompleted = Items.Count == 0;
            if ( Playing ) SkipTime += Time.fixedDeltaTime;
            // The meter fill is SkipTime / 120, so it is half height after 60 seconds of play. The
            // skip collider turns on at 120.
            SkipSprite.ClipRect = new Rect( 0, 0, 1, SkipTime / 120 );
            btSkip.collider.enabled = ( SkipTime >= 120 );
            if ( levelCompleted )
            {
                SoundManager.StopMusic();
                SoundManager.PlaySFX( "Queen's Garden - MFX 1", false );
                Completed = true;
                LeanTween.moveY( gameObject, ( gameObject.transform.position.y - 300 ), 1f ).setEase( LeanTweenType.easeOutBack );
                LevelCompleted.gameObject.SetActive( true );
                // When the powers report they need filling, the completion panel's second child is
                // shown and no gold is paid. Otherwise the first child shows and 100 gold is
                // added.
                if ( Main.main.player.Powers.TemPrecisaEncher() )
                {
                    LevelCompleted.transform.FindChild( "HOMemoryCompleted" ).transform.GetChild( 0 ).gameObject.SetActive( false );
                    LevelCompleted.transform.FindChild( "HOMemoryCompleted" ).transform.GetChild( 1 ).gameObject.SetActive( true );
                }
                else
                {
                    LevelCompleted.transform.FindChild( "HOMemoryCompleted" ).transform.GetChild( 0 ).gameObject.SetActive( true );
                    LevelCompleted.transform.FindChild( "HOMemoryCompleted" ).transform.GetChild( 1 ).gameObject.SetActive( false );                    
                    Main.main.player.Gold += 100;
                }
                // The panel drops 1000 and tweens back up after a one second delay, so it slides
                // in while the HUD is lowering.
                LevelCompleted.gameObject.transform.Translate( 0, -1000, 0 );
                LeanTween.moveY( LevelCompleted.gameObject, ( LevelCompleted.gameObject.transform.position.y + 1000 ), 1f ).setDelay( 1f ).setEase( LeanTweenType.easeInSine );
                // The result is saved at once, so leaving through BackGarden keeps the completed
                // flag.
                Main.main.player.Minigame( Application.loadedLevelName ).Completed = true;
                Main.main.Save();
                SoundManager.PlaySFX( "sfx_pop", false, 0.5f );
            }
        }
	}

    public void StartLevel()
    {
        // This lowers the HUD by 300, which StartLevelOk undoes. Completion and Skip lower it
        // again by 300.
        gameObject.transform.position = new Vector3( gameObject.transform.position.x, gameObject.transform.position.y - 300, gameObject.transform.position.z );
        LevelStart.gameObject.SetActive( true );
        LevelStart.gameObject.transform.Translate( 0, -1000, 0 );
        LeanTween.moveY( LevelStart.gameObject, ( LevelStart.gameObject.transform.position.y + 1000 ), 1f ).setDelay( 1f ).setEase( LeanTweenType.easeInSine );
        SoundManager.PlaySFX( "sfx_pop", false, 0.5f );
    }

    public void StartLevelOk()
    {
        // Presses while the HUD is still tweening are ignored, so the 300 raise is applied only
        // once.
        if ( !LeanTween.isTweening(gameObject) )
        {
            LeanTween.moveY( gameObject, ( gameObject.transform.position.y + 300 ), 1f ).setEase( LeanTweenType.easeOutExpo ).setDelay( 1f );
            // Playing turns on only when the start card finishes leaving, so the skip timer cannot
            // run before then.
            LeanTween.moveY( LevelStart.gameObject, ( LevelStart.gameObject.transform.position.y - 1000 ), 1f ).setEase( LeanTweenType.easeInSine ).setOnComplete( SetPlaying );
            SoundManager.PlaySFX("sfx_pop");
            SoundManager.PlaySFX("sfx-frame-show", false, 1f);
        }
    }

    void SetPlaying()
    {
        LevelStart.gameObject.SetActive( false );
        Playing = true;
    }

    public void BackGarden()
    {
        Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
    }

    public void Skip()
    {
        LeanTween.moveY( gameObject, ( gameObject.transform.position.y - 300 ), 1f ).setEase( LeanTweenType.easeOutBack );
        LevelSkip.gameObject.SetActive( true );
        LeanTween.moveY( LevelSkip.gameObject, ( LevelSkip.gameObject.transform.position.y + 1000 ), 1f ).setDelay( 1f ).setEase( LeanTweenType.easeInSine );
        SoundManager.PlaySFX( "sfx_pop" );
    }

    public void SkipYes()
    {
        // Marks this minigame completed even though Items is not empty, starts loading the garden,
        // then saves.
        Main.main.player.Minigame( Application.loadedLevelName ).Completed = true;
        Loading.instance.LoadLevel("garden", LoadingStyle.ScreenLoading);
        Main.main.Save();
    }

    public void SkipNo()
    {
        // SkipNo reverses Skip: the HUD rises back by 300 after a delay, and the skip card drops
        // away.
        LeanTween.moveY( gameObject, ( gameObject.transform.position.y + 300 ), 1f ).setEase( LeanTweenType.easeOutBounce ).setDelay( 1f );
        LeanTween.moveY( LevelSkip.gameObject, ( LevelSkip.gameObject.transform.position.y - 1000 ), 1f ).setEase( LeanTweenType.easeInSine );
        SoundManager.PlaySFX( "sfx_pop" );
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using efc;
using Newtonsoft.Json;
using System.Text;

public class Main : MonoBehaviour {

    public static string Version = "1.10";
    public int GoldChest = 1500;
    public int GoldSpecialToken = 50;
    public int GoldToken = 2;
    public int ScoreObstaculo = 50;
    public int ScorePorToken = 10;
    public static Main main = null;
    public float BlockedUITickCount = 0;
    public GameCursor GameCursor = null;
    public bool GameStarted = false;
    public bool LoadingFinished = false;
    public bool NeedChangeResolution = false;
    public Vector2 RunningResolution = Vector2.zero;
    public float RunningTime = 0;
    public SaveData SaveData = null;
    public Player player { get { return SaveData.player; } }

    public GameObject formGameMode;
    public GameObject formOptions;

    void Awake()
    { 
        Debug.Log("Get Current Resolution");
        // The last entry in Screen.resolutions is used as the native size, and windowed mode
        // scales from it.
        RunningResolution = new Vector2(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height);

        // Only the first Main survives; a copy that comes in with a later scene finishes the first
        // one's loading if still pending, then destroys itself.
        if (main == null)
        {
            Debug.Log("Starting Game");
            Application.targetFrameRate = 60;

            Application.runInBackground = false;
            // Room for 800 tweens at once is reserved up front.
            LeanTween.init(800);
            Global.BeforeLoading();

            main = this;
            DontDestroyOnLoad(gameObject);

            // Sound Manager
            GameObject soundManager = ( GameObject ) Instantiate ( Resources.Load("prefab_soundmanager") );
            soundManager.transform.parent = transform;

            // Load main loading screen
            if ( Application.loadedLevelName == "loading" )
            {
                SoundManager.PlayConnection("loading");
            }

            // Get Custom Cursor
            GameCursor = ( ( GameObject ) Instantiate ( Resources.Load("Cursor") ) ).GetComponent<GameCursor>();
            GameCursor.transform.parent = transform;
			GameCursor.transform.position = Vector3.zero;

            // Check which level we are starting and finish the loading if needed
            if ( Application.loadedLevelName != "splash" ) {
                FinishLoading();
            }
            
        }
        else
        {
            if ( ! main.LoadingFinished ) {
                main.FinishLoading();
            }
            Destroy(gameObject);            
        }
    }

    /// <summary>
    /// Finishes the loading process
    /// </summary>
    public void FinishLoading()
    {
        // Load the remaining stuff
        GameObject go = ( GameObject ) Instantiate ( Resources.Load("prefab_loading") );
        // The loading prefab and both forms are kept inactive under this persistent object so they
        // live across scenes until shown.
        go.gameObject.SetActive(false);
        go.gameObject.transform.parent = gameObject.transform;
        // Desktop players and the Windows editor get the desktop options form, and every other
        // platform gets the mobile one.
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer  || Application.platform == RuntimePlatform.WindowsEditor)
            formOptions = (GameObject) Instantiate(Resources.Load("formOptions"));
        else
            formOptions = (GameObject) Instantiate(Resources.Load("formOptionsMobile"));
        formOptions.transform.parent = transform;
        formOptions.gameObject.SetActive(false);
        formGameMode = ( GameObject ) Instantiate ( Resources.Load("Prefabs/formGameMode") );
        formGameMode.transform.parent = transform;
        formGameMode.gameObject.SetActive(false);
        LoadingFinished = true;
    }

    void Start()
    {
        GameStarted = true;
        // Load fills SaveData in place with PopulateObject, so SaveData must already exist,
        // normally set in the inspector.
        Load();

        // Set a default language if not have one
        if ( SaveData.GameLanguage == string.Empty ) SaveData.GameLanguage = "English (Standard)";
        if ( I2.Loc.LocalizationManager.CurrentLanguage != SaveData.GameLanguage )
        {
            I2.Loc.LocalizationManager.CurrentLanguage = SaveData.GameLanguage;
        }
        
        SetFullScreen( SaveData.FullScreen );
        SetMusicVolume( SaveData.MusicVolume );
        SetSFXVolume( SaveData.SfxVolume );

        // The cursor is applied a little later, after the cursor object and screen settings have
        // settled.
        Invoke("ChangeFirstCursor", 0.2f);

        UnityEngine.Cloud.Analytics.UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_APP_ID");
    }

    public void ChangeFirstCursor()
    {
        SetCustomCursor(SaveData.CustomCursor);
    }

    public void SetCustomCursor(bool customCursor)
    {
        Main.main.SaveData.CustomCursor = customCursor;

        // Check for desktop build and if user want to use it
        if ( Application.platform == RuntimePlatform.WindowsPlayer ||
             Application.platform == RuntimePlatform.OSXPlayer 
            )
        {
            if ( customCursor ) {
                GameCursor.gameObject.SetActive( true );
                Screen.showCursor = false;
            }
            else {
                GameCursor.gameObject.SetActive( false );
                Screen.showCursor = true;
            }
        }
        else { // Reset Mouse Cursor
            // On any other platform the hardware cursor goes back to the system default.
            Cursor.SetCursor ( null, Vector2.zero, CursorMode.Auto );
        }            
    }

    public void Save()
    {
        if(Main.main.player != null)
        {
            // Writes the index of the current player back so the same player is active on the next
            // launch.
            Main.main.SaveData.ActivePlayerIndex = SaveData.playerList.IndexOf(Main.main.player);
        }
        var json = JsonConvert.SerializeObject(SaveData);
        var path = Path.Combine(Application.persistentDataPath, "save.sav");
        var bytes = Encoding.UTF8.GetBytes(json);
        File.WriteAllBytes(path, bytes);
    }

    public void Load()
    {
        if(File.Exists(Application.persistentDataPath + "/save.sav"))
        {
            var path = Path.Combine(Application.persistentDataPath, "save.sav");
            var data = File.ReadAllBytes(path);
            string json = Encoding.UTF8.GetString(data, 0, data.Length);
            // Values missing from the file keep their defaults; a broken file is logged, and the
            // settings below are applied to what was read.
            try { JsonConvert.PopulateObject(json, SaveData); }
            catch (JsonException e) { Debug.LogException(e); }
            
            SetFullScreen( SaveData.FullScreen );
            SetMusicVolume( SaveData.MusicVolume );
            SetSFXVolume( SaveData.SfxVolume );
        }
        else
        {
            Debug.Log("No Previous Game Found...");
        }
    }
    // Salva configuração quando aplicativo vai para pause (antes de sair ou abrir outros aplicativos ou abrir tela de desbloqueio do dispositivo)
    public void OnApplicationPause(bool _Paused)
    {
        if(_Paused)
            Save();
    }

    void Update()
    {
        if ( Debug.isDebugBuild )
        {
            if ( Input.GetKeyUp ( "t" ) )
            {
                // Each press of the key switches between normal speed and five times speed.
                Time.timeScale = ( Time.timeScale == 1 ) ? 5 : 1;
            }
        }

        if ( NeedChangeResolution )
        {
            NeedChangeResolution = false;
            // The resolution is changed one frame after the request, so several calls in a single
            // frame lead to only one change.
            ChangeGameResolution();
        }

        if ( Main.main.player != null )
        {
            Main.main.player.GameTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Changes the game resolution based on the fullscreen option
    /// </summary>
    private void ChangeGameResolution()
    {
        if ( ! Main.main.SaveData.FullScreen )
        {
            // Windowed mode uses 80% of native size, so 1920x1080 becomes 1536x864.
            Screen.SetResolution( ( int ) ( RunningResolution.x * 0.8f ), ( int ) ( RunningResolution.y * 0.8f ), false );
        }
        else
        {
            Screen.SetResolution( ( int ) RunningResolution.x, ( int ) RunningResolution.y, true );
        }
    }

    public void SetSFXVolume ( float value )
    {
        SaveData.SfxVolume = value;
        SoundManager.SetVolumeSFX ( value );
    }

    public void SetMusicVolume ( float value )
    {
        SaveData.MusicVolume = value;
        SoundManager.SetVolumeMusic ( value );   
    }
    
    /// <summary>
    /// Called each physics update
    /// </summary>
    public void FixedUpdate()
    {
        RunningTime += Time.fixedDeltaTime;
        BlockedUITickCount -= Time.fixedDeltaTime;
        // Input stays off while BlockedUITickCount is above zero; it drops by the physics step
        // each tick.
        tk2dUIManager.Instance.InputEnabled = BlockedUITickCount <= 0;

        // Check if Manual FullScreen is turned on but another source for changing fullscreen
        if ( RunningTime > 2f )
        {
            if ( SaveData.FullScreen != Screen.fullScreen )
            {
                SetFullScreen ( Screen.fullScreen );
            }
        }
    }

    /// <summary>
    /// Sets the Fullscreen option on or off
    /// </summary>
    /// <param name="_fullScreen">If set to <c>true</c> Full Screen.</param>
    public void SetFullScreen ( bool _fullScreen )
    {
        SaveData.FullScreen = _fullScreen;
        Screen.fullScreen = _fullScreen;
        NeedChangeResolution = true;

        // On mac build the screen resolution change is work only a few frames after set
        if ( Application.platform == RuntimePlatform.OSXPlayer && LoadingFinished )
        {
            StartCoroutine( ChangeResolutionMac( _fullScreen ) );
        }
    }

    /// <summary>
    /// The resolution is applied again after 0.2, 0.7 and 1.7 seconds in total.
    /// </summary>
    public IEnumerator ChangeResolutionMac( bool _fullscreen )
    {
        yield return new WaitForSeconds(0.2f);
        ChangeGameResolution();
        yield return new WaitForSeconds(0.5f);
        ChangeGameResolution();
        yield return new WaitForSeconds(1f);
        ChangeGameResolution();

        // Sometimes mac loses our fullscreen state and does not apply the resolution, try resetting it here
        if ( !SaveData.FullScreen )
        {
            Screen.fullScreen = false;
        }
    }

    public void ShowOptions()
    {
        Utils.ShowDialog ( main.formOptions );
    }

    /// <summary>
    /// A block can only be made longer by this call, never shorter.
    /// </summary>
    public void SetBlockedUITickCount( float f )
    {
        if(f > BlockedUITickCount)
            BlockedUITickCount = f;
    }
}

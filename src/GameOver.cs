/*
 * Runs the game-over screen. Each time it is enabled, it picks the layout for the current device,
 * arms a delayed interstitial ad and hides the banner. On the first start, it fills in the kill
 * count and plays the game-over sound. Update fires the ad once, after 1.5 seconds of real time,
 * unless ads were removed. The button handlers reset global stats and then load either the same
 * scene or the menu.
 */
using UnityEngine;
using Telrolin.Plugins.Ads;
using UnityEngine.UI;
using NativeShare = Telrolin.Plugins.NativeShare.NativeShare;
using Telrolin.Plugins.GameServices;

public class GameOver : InGameCanvas
{
    public GameObject ZombiesKilledTextObject;
    
    public Transform zombiesParent;
    public Transform charZombiesParent;
    public GameObject ShareCanvasPrefab;

    private GameObject bubbleText;
    public AudioClip MainMenuMusic;

    private AudioSource bcAudioSource;
    private bool musicFadeOut = false;
    private bool callNativeShare = false;
    private float timeSinceCallNative = 0.0f;
    private bool callInterstitial = false;
    private float timeSinceCallInterstitial = 0.0f;
    private GameObject redBcObj;
	
	// Use this for initialization
	void Start ()
	{
        ProcessCanvasInAction();
    }

    void Awake()
    {
    }

    void OnEnable()
    {
        redBcObj = transform.FindChild("RedBc").gameObject;

        // This selects the second-to-last child on iPhone 4, the last child on iPad, and child 0
        // otherwise. For example, with three children it picks 1 on iPhone 4 and 2 on iPad.
        int canvasToShowIndex = DeviceOptions.IsIphone4() ? transform.childCount - 2 : DeviceOptions.IsIpad() ? transform.childCount - 1 : 0;
        transform.GetChild(canvasToShowIndex).gameObject.SetActive(true);


        this.bcAudioSource = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
        this.musicFadeOut = true;
       
        // On the special devices, the labels are taken from the chosen layout, and every child
        // before it is hidden. Because OnEnable runs before Start, ProcessCanvasInAction already
        // sees these references.
        if (DeviceOptions.IsIphone4() || DeviceOptions.IsIpad())
        {
            ZombiesKilledTextObject = transform.GetChild(canvasToShowIndex).FindChild("KillCount").gameObject;
            redBcObj = transform.GetChild(canvasToShowIndex).FindChild("RedBc").gameObject;
            for (int i = 0; i < canvasToShowIndex; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // The start time is stored here so that Update can wait for the delay. It uses real time,
        // so the wait still runs if the game's time scale is zero.
        callInterstitial = true;
        timeSinceCallInterstitial = Time.realtimeSinceStartup;
        AdsController.Instance.HideBannerAd();
    }

    public override void ButtonClickSound()
    {
        // The button click uses the second AudioSource on this object. The game-over sound in
        // ProcessCanvasInAction uses the first.
        GetComponents<AudioSource>()[1].volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        GetComponents<AudioSource>()[1].Play();
    }

	// Update is called once per frame
	void Update ()
    {
        if (callInterstitial && Time.realtimeSinceStartup - timeSinceCallInterstitial >= 1.5f)
        {
            if (PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 0)
            {
                AdsController.Instance.ShowInterstatialAd();
            }
            // The flag is cleared whether or not the ad is shown, so an interstitial is attempted
            // at most once each time the canvas is enabled.
            callInterstitial = false;
        }
	}

    protected override void ProcessCanvasInAction()
    {
        base.ProcessCanvasInAction();

        // In arena mode the kill label is shown and the kill count is sent to the arena
        // leaderboard. The label text is set again below for every mode.
        if (Constants.InGameSettings.IsArenaModeEnabled)
        {
            ZombiesKilledTextObject.SetActive(true);
            ZombiesKilledTextObject.GetComponent<Text>().text = GlobalStats.LevelKillsCounter.ToString();
            GameServiceController.Instance.SubmitScore(GlobalStats.LevelKillsCounter, Constants.InGameSettings.LEADERBOARD_ID_ARENA);
        }

        ZombiesKilledTextObject.GetComponent<Text>().text = GlobalStats.LevelKillsCounter.ToString();
        
        // This turns off any rage camera shake that is still running, so the result screen stays
        // still.
        Camera.main.GetComponent<CameraShake>().EnableRageCameraShake(false);

        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        GetComponent<AudioSource>().Play();
    }

    public void Restart()
    {
        base.ResetGlobalStats();
        ShowLoading();        
        gameObject.SetActive(false);
        // The scene is reloaded by its index, which restarts the current level with freshly reset
        // stats.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void GoToMenu()
    {
        base.ResetGlobalStats();
        ShowLoading();        
        gameObject.SetActive(false);
        Application.LoadLevel("MenuScene");
    }


    public override void Share()
    {
        // After the first capture, any further calls do nothing, because this flag is set and
        // never cleared here.
        if (callNativeShare)
        {
            return;
        }
        string path = "Capture.png";
        Application.CaptureScreenshot(path);
        timeSinceCallNative = Time.realtimeSinceStartup;
        callNativeShare = true;
    }
}

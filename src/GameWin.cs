/*
 * Runs the level-complete screen. Each time it is enabled, it hides the banner, plays the
 * world-ending movie on the last level of a world, picks the layout for the device and arms a
 * delayed interstitial ad. On the first start, it shows the level stats, marks the level as
 * unlocked in PlayerPrefs, submits kills to the story leaderboard and hides the next-level button
 * on the final level. The navigation handlers reset global stats, show loading, hide this canvas
 * and then load the next scene, the same scene or the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Telrolin.Plugins.Ads;
using Telrolin.Plugins.GameServices;

public class GameWin : InGameCanvas {

    public GameObject EventSystemObject;
    public GameObject VideoPlayerPlane;

    public Text ZombiesKilledTextLabel;
    public Text WeaponsCollectedTextLabel;
    public Text HealsUsedTextLabel;
    public Text RagesUsedTextLabel;

    public Transform heroesParent;
    public Transform zombiesParent;
    public GameObject LoadNextLevelButton;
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

    

    void Awake()
    {
         
    }

	// Use this for initialization
	void Start ()
	{
        ProcessCanvasInAction();
    }

    void OnEnable()
    {
        AdsController.Instance.HideBannerAd();
        // The movie name is built from the scene index. For example, if index 10 is a multiple of
        // the per-world count, the name is world_10_ending.mp4.
        if (Application.loadedLevel % Constants.MenuSettings.LEVEL_COUNT_PER_WORLD == 0)
        {
            string videoLevelName = "world_" + Application.loadedLevel + "_ending.mp4";                       
            PlayVideo(videoLevelName);
        }

        redBcObj = transform.FindChild("RedBc").gameObject;

        // Index choice: iPhone 4 gets the second-to-last child and iPad gets the last. With four
        // children, these are 2 and 3; every other device gets 0.
        int canvasToShowIndex = DeviceOptions.IsIphone4() ? transform.childCount - 2 : DeviceOptions.IsIpad() ? transform.childCount - 1 : 0;
        transform.GetChild(canvasToShowIndex).gameObject.SetActive(true);

        this.bcAudioSource = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
        this.musicFadeOut = true;

        // The four stat labels and the red background are taken from the chosen layout, and
        // earlier layouts are hidden. This happens before Start fills in the labels.
        if (DeviceOptions.IsIphone4() || DeviceOptions.IsIpad())
        {
            ZombiesKilledTextLabel = transform.GetChild(canvasToShowIndex).FindChild("KillCount").GetComponent<Text>();
            RagesUsedTextLabel = transform.GetChild(canvasToShowIndex).FindChild("rageUsed").GetComponent<Text>();
            HealsUsedTextLabel = transform.GetChild(canvasToShowIndex).FindChild("HealsUsed").GetComponent<Text>();
            WeaponsCollectedTextLabel = transform.GetChild(canvasToShowIndex).FindChild("weaponsCollected").GetComponent<Text>();
            redBcObj = transform.GetChild(canvasToShowIndex).FindChild("RedBc").gameObject;
            for (int i = 0; i < canvasToShowIndex; i++)
            {
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Update compares this timestamp against real time to delay the interstitial by 1.5
        // seconds.
        callInterstitial = true;
        timeSinceCallInterstitial = Time.realtimeSinceStartup;
    }

    void FadeOutMusic()
    {
        this.bcAudioSource.volume -= 0.01f;
        if (this.bcAudioSource.volume <= 0f)
        {
            this.musicFadeOut = false;
            this.bcAudioSource.Stop();
            if (IsInvoking("FadeOutMusic"))
            {
                CancelInvoke("FadeOutMusic");
            }
            this.bcAudioSource.volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
            this.bcAudioSource.clip = MainMenuMusic;
            this.bcAudioSource.Play();
        }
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
            // The flag is cleared in both cases, so the ad is tried once per enable.
            callInterstitial = false;
        }

	}

    protected override void ProcessCanvasInAction()
    {
        base.ProcessCanvasInAction();
        ZombiesKilledTextLabel.text = string.Format("{0}", GlobalStats.LevelKillsCounter);
        RagesUsedTextLabel.text = string.Format("{0}", GlobalStats.RagesUsedCounter);
        WeaponsCollectedTextLabel.text = string.Format("{0}", GlobalStats.WeaponsCollectedCounter);
        HealsUsedTextLabel.text = string.Format("{0}", GlobalStats.HealsUsedCounter);       

        int scene = Application.loadedLevel;
        // The key is the unlock prefix plus the scene index. For example, scene 5 sets the prefix
        // followed by "5" to 1.
        PlayerPrefs.SetInt(string.Format(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", scene), 1);

        GameServiceController.Instance.SubmitScore(GlobalStats.LevelKillsCounter, Constants.InGameSettings.LEADERBOARD_ID_STORY);

        // When the scene index is a multiple of the total level count, there is no next level to
        // offer.
        if (Application.loadedLevel % Constants.InGameSettings.TOTAL_LEVEL_COUNT == 0)
        {
            LoadNextLevelButton.SetActive(false);
        }

        Camera.main.GetComponent<CameraShake>().EnableRageCameraShake(false);
    }

    private void PlayVideo(string videoPath)
    {
        StartCoroutine(PlayVideoCoroutine(videoPath));
    }

    IEnumerator PlayVideoCoroutine(string videoPath)
    {
        // The movie plays with its controls hidden.
        Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.Hidden);

        yield return new WaitForEndOfFrame();
    }

    public void LoadNextLevel()
    {
        bool changeLevel = false;
        int level = Application.loadedLevel;
        // Each branch advances by one. The level is not advanced only when the index is a multiple
        // of the total level count, is not a world's last level and is not a multiple of 20. For
        // example, index 20 always moves on to 21.
        if (level % Constants.MenuSettings.LEVEL_COUNT_PER_WORLD == 0)
        {
            changeLevel = true;
            level += 1;
        }
        else if (level % 20 == 0)
        {
            changeLevel = true;
            level += 1;
        }
        else if (level % Constants.InGameSettings.TOTAL_LEVEL_COUNT != 0)
        {
            changeLevel = true;
            level += 1;
        }

        if (changeLevel)
        {
            base.ResetGlobalStats();
            ShowLoading();            
            gameObject.SetActive(false);
            Application.LoadLevel(level);
        }
    }

    public void Restart()
    {
        base.ResetGlobalStats();
        ShowLoading();        
        gameObject.SetActive(false);
        // The scene is reloaded by its index, so the same level starts again with reset stats.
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
        // Only the first Share call captures a screenshot, because this flag is never cleared in
        // this class.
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

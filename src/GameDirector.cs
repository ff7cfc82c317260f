using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

using com.shephertz.app42.paas.sdk.csharp.storage;

public class GameDirector : MonoBehaviour
{
	private bool gamePaused;
	private bool gameOver;
	private bool gameWon;
	private bool levelEnded;		

	public EnemyManager enemyManager;
	public CharacterManager characterManager;
	public BonusObjectManager bonusObjectManager;

    public GameObject PauseMenuCanvasPrefab;
    public GameObject GameOverCanvasPrefab;
    public GameObject GameWinCanvasPrefab;

	public GameObject InGameHudCanvasPrefab;
	InGameCanvas inGameCanvas;
	GameWorld gameWorld;

	[Header ("Mobile inputs")]
	public Slider MovementSlider;
	public Joystick ShootJoystick;
	public Joystick MoveJoystick;

	bool isMovementActive;

    private float initialCharacterHealth;

    private Image[] moveSliderImages;

    public bool GamePaused
    {
        get
        {
            return gamePaused;
        }

        set
        {
            gamePaused = value;
        }
    }

    private void Awake ()
	{
        GameObject.Find("BackgroundMusic").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.MUSIC_VOLUME_PREF, 0.5f);
        Constants.InGameSettings.IsBossLevel = Application.loadedLevel % Constants.MenuSettings.LEVEL_COUNT_PER_WORLD == 0 ? true : false;
	}

	// Use this for initialization
	void Start () 
	{
        Init ();
        RunDirector ();
	}

    void SetOnPointerEventTrigger ()
    {        

        EventTrigger trigger = MovementSlider.GetComponent<EventTrigger>();

        EventTrigger.Entry entry;
        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerDown;
        entry.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callbackPointerDown = new UnityEngine.Events.UnityAction<BaseEventData>(OnMovePointerDown);
        entry.callback.AddListener(callbackPointerDown);
        trigger.triggers.Add(entry);

        entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;
        entry.callback = new EventTrigger.TriggerEvent();
        UnityEngine.Events.UnityAction<BaseEventData> callbackPointerExit = new UnityEngine.Events.UnityAction<BaseEventData>(OnMovePointerExit);
        entry.callback.AddListener(callbackPointerExit);
        trigger.triggers.Add(entry);
    }

	void Init ()
	{
        Time.timeScale = 1;

        characterManager.Init(this);
        initialCharacterHealth = characterManager.CurrentCharacter.Health;

        enemyManager.Init(this);
        bonusObjectManager.Init(this);

        inGameCanvas = InGameHudCanvasPrefab.GetComponent<InGameCanvas>();
        inGameCanvas.Init();

        isMovementActive = false;
        characterManager.SetEnemieManager (enemyManager);
        enemyManager.characterManager = characterManager;

	    gameWorld = GameObject.Find ("GameWorld").GetComponent<GameWorld> ();
	    gameWorld.Init ();

        if(PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 0)
        {
            Telrolin.Plugins.Ads.AdsController.Instance.ShowBannerAd(true);
        }

        if(!Constants.InGameSettings.IsArenaModeEnabled)
        {
            int level = (Application.loadedLevel - 1);
            PlayerPrefs.SetInt("LastPlayedLevel", level);
        }
	}

	// Update is called once per frame
	void Update () 
	{
        if (characterManager.CurrentCharacter && inGameCanvas)
        inGameCanvas.ProcessCharacterHealth(characterManager.CurrentCharacter.Health / initialCharacterHealth);

		if (gamePaused)
            return;

        GetInput();
	}



    void GetInput ()
	{
        Vector2 shootDirection = Vector2.zero;
        Vector2 moveDirection = Vector2.zero;

        bool shootFlag = false;
        bool mouseJumpButtonDown = false;

        moveDirection = new Vector2(MoveJoystick.GetCurrentDirection().x, MoveJoystick.GetCurrentDirection().y);
        shootDirection = ShootJoystick.GetCurrentDirection();
        shootFlag = ShootJoystick.IsDragging();

        bool moveFlag = MoveJoystick.IsDragging();

        moveDirection = (moveFlag) ? moveDirection : new Vector2(0, 0);

        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                PointerEventData pointer = new PointerEventData(EventSystem.current);
                pointer.position = touch.position;
                List<RaycastResult> raycastResults = new List<RaycastResult>();
                EventSystem.current.RaycastAll(pointer, raycastResults);

                if (raycastResults.Count == 0)
                {
                    mouseJumpButtonDown = true;
                }
            }
        }

        if (Constants.InGameSettings.TUTORIAL_MODE)
        {
            inGameCanvas.NextTutorial(moveDirection, mouseJumpButtonDown, shootDirection, characterManager.CharacterIsInRage());
        }

		characterManager.MainCharacterShoot(shootDirection, shootFlag);
        characterManager.MainCharacterMove(moveDirection);        
        characterManager.JumpCharacter(mouseJumpButtonDown);

        if (Input.GetButtonDown("Cancel"))
        {
            PauseGame(true);
        }
    }

    void OnApplicationFocus(bool hasFocus)
    {
    }

    void OnApplicationPause (bool pauseStatus)
    {
        if (Constants.InGameSettings.MobileVersion && pauseStatus)
            PauseGame(pauseStatus);
    }

    public void ChangeDefaultWeaponAfterPauseShop ()
    {
        characterManager.ChangeDefaultWeaponAfterPauseShop ();
    }

    public void GotNewWeapon(int currentWeaponNumber)
    {
        inGameCanvas.GotNewWeapon(currentWeaponNumber);
    }

    public void SetDefaultWeaponToCharacter ()
    {
        characterManager.SetDefaultWeaponToCharacter();
    }

    public void OnMovePointerDown (BaseEventData baseEvent)
    {
        isMovementActive = true;
    }

    public void OnMovePointerExit (BaseEventData baseEvent)
    {
        isMovementActive = false;
    }

    public void OnActivateRage (bool rageFlag)
    {
        if (Constants.InGameSettings.TUTORIAL_MODE)
        {
            inGameCanvas.NextTutorial(new Vector2(), false, new Vector2(), rageFlag);
        }

        characterManager.EnableCharacterRage(rageFlag);
    }

    void RunDirector ()
    {
        enemyManager.Run ();
    }

    void PauseAllAudio (bool pause)
    {
        AudioSource[] audioSources = FindObjectsOfType<AudioSource>();
        foreach (AudioSource item in audioSources)
        {
            if(item.name != "BackgroundMusic")
            {
                if (pause)
                {
                    item.Pause();
                }
                else
                {
                    item.UnPause();
                }
            }
        }
    }

	public void PauseGame (bool pauseFlag)
	{
        PauseAllAudio(pauseFlag);

		if (pauseFlag && !gamePaused && !gameOver && !gameWon) 
		{
            PauseMenuCanvasPrefab.SetActive(pauseFlag);
		} else if (gamePaused && !gameOver && !gameWon && PauseMenuCanvasPrefab.activeSelf)
        {
            PauseMenuCanvasPrefab.SetActive(pauseFlag);
        }

        if(pauseFlag)
           Telrolin.Plugins.Ads.AdsController.Instance.HideBannerAd();

        gamePaused = pauseFlag;
	    gameWorld.PauseGameWorld(gamePaused);

        Time.timeScale = gamePaused ? 0 : 1;
	}
	
	public void GameOver (bool gameOverFlag)
	{
		gameOver = gameOverFlag;
        gameWorld.PauseGameWorld(gameOverFlag);

        PauseAllAudio(true);
        PauseGame (gameOver);

        InGameHudCanvasPrefab.SetActive(false);

		Camera.main.cullingMask = 32;  // 0 0000 000|0010 0000
        GameOverCanvasPrefab.SetActive(gameOverFlag);
	}

    public void ButtonClickPlay ()
    {
        AudioSource cameraAudioSource = Camera.main.GetComponent<AudioSource>();
        AudioClip buttonClickSFx = cameraAudioSource.clip;

        cameraAudioSource.PlayOneShot(buttonClickSFx, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
    }

	public void GameWon (bool gameWonFlag)
	{
        if (gameWonFlag)
        {
            inGameCanvas.ShowLevelCompletedStatus();
            Invoke("ShowGameWinMenu", 2);
        }
        else
        {
            gameWorld.PauseGameWorld(gameWonFlag);


            gameWon = gameWonFlag;

            PauseAllAudio(true);
            PauseGame(gameWon);

            InGameHudCanvasPrefab.SetActive(false);

            Camera.main.cullingMask = 32;  // 0 0000 000|0010 0000
            GameWinCanvasPrefab.SetActive(true);
        }
	}

    private void ShowGameWinMenu ()
    {
        gameWon = true;

        PauseAllAudio(true);
        PauseGame(gameWon);

        InGameHudCanvasPrefab.SetActive(false);

        Camera.main.cullingMask = 32;  // 0 0000 000|0010 0000
        GameWinCanvasPrefab.SetActive(true);
    }

    public void PostDataToServer (string locationString)
    {
    }

    IEnumerator PostDataToServerThread (string locationString)
    {
        string url = Constants.WebServiceParameters.URL_STRING;
        WWWForm form = new WWWForm();

        string uniqueIdentifier = "DevelopmentDeviceId";
        #if UNITY_IOS || UNITY_ANDROID
            uniqueIdentifier = SystemInfo.deviceUniqueIdentifier;
        #endif

        form.AddField(Constants.WebServiceParameters.DEVICE_ID_KEY, uniqueIdentifier);
        form.AddField(Constants.WebServiceParameters.HERO_NAME_KEY, characterManager.CurrentCharacter.HeroName);
        form.AddField(Constants.WebServiceParameters.LOCATION_KEY, locationString);
        form.AddField(Constants.WebServiceParameters.ENEMIES_KILLED_KEY, GlobalStats.LevelKillsCounter);

        Dictionary<string, string> headers = form.headers;
        byte[] rawData = form.data;
        headers[Constants.WebServiceParameters.AUTHORIZATION_KEY] = Constants.WebServiceParameters.AUTHORIZATION_VALUE;
        WWW www = new WWW(url, rawData, headers);

        yield return www;

        if (www.error != null)
        {
            Debug.Log("Erro: " + www.error);
        }
        else
        {
            Debug.Log("All OK");
            Debug.Log("Text: " + www.text);
        }
    }

    public void ShowKillStreakStatus ()
    {
        if(PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE, 0) == 1 && GlobalStats.KillstreakCounter % 10 == 0 && GlobalStats.KillstreakCounter > 0)
        {
            characterManager.ShowKillStreakFace();
            inGameCanvas.ShowKillStreakStatus(GlobalStats.KillstreakCounter);
        }
    }
}

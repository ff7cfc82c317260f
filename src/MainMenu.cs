/*
 * Runs the main menu scene. Start waits half a second, then plays the startup videos in a chain
 * that ends in InitMenu. InitMenu loads the saved volumes and opens either character select (first
 * launch) or the main menu. Each panel is its own canvas. The On* button handlers switch panels by
 * turning one canvas off and another on. Progress and settings live in PlayerPrefs and are read
 * back whenever a panel is shown: volumes, selected hero, level-unlocked keys and per-world boss
 * flags. A level is started by build index, computed from the current world and the number in the
 * pressed button's name.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {

    public AudioClip buttonTapClip;
    public AudioSource backgroundMusic;

    public GameObject EventSystemObject;

    [Header("Main Menu")]
    public GameObject mainMenuCanvas;
    public GameObject[] playSubButtons;
    public GameObject settingSlidersParent;
    public GameObject shopButton;
    public Transform homeCharacters;
    public Transform secondCharacters;

    public Slider MusicSlider;
    public Slider SfxSlider;
    public GameObject blackBackground;

    [Header("Select Character")]
    public GameObject selectCharCanvas;
    public Transform charactersParent;
    public Text characterNameLbl;
    public GameObject[] selectBtns;
    /// <summary>
    /// Index into the children of charactersParent. The next and previous handlers change it in
    /// memory; it is saved to PlayerPrefs only in OnSelectStart.
    /// </summary>
    int selectedCharacter;

    [Header("World Selector")]
    public GameObject[] worldSelectionBtns;
    public GameObject worldSelectorCanvas;
    public GameObject[] worldParents;
    public int[] levelStartIndices;
    /// <summary>
    /// Index into worldParents. Multiplied by LEVEL_COUNT_PER_WORLD, it gives the first absolute
    /// level index of the world on screen.
    /// </summary>
    int currentWorldIndex;

    [Header("Weapon Shop")]
    public GameObject shopCanvas;

    [Header("Zombipedia")]
    public GameObject zombipediaCanvas;
    public Text zpHeroTitleLbl;
    public Transform zpHeroImgsParent;
    /// <summary>
    /// Index of the single child of zpHeroImgsParent that is currently shown.
    /// </summary>
    int zpCurrSel;
    public AudioClip[] zombieSounds;
    /// <summary>
    /// Indexed by the saved selected character. A zero entry makes the Zombipedia open at entry 1
    /// instead of entry 0.
    /// </summary>
    public int[] heroZombieIndices;

    [Header("Info")]
    public GameObject infoCanvas;

    [Header("Shop")]
    public ShopMenu shopMenu;
    public GameObject VideoPlayerPlane;
   

    /// <summary>
    /// Makes the button swap in RearrangeMainButtons happen only once per MainMenu instance, even
    /// though the layout can be rerun.
    /// </summary>
    bool firstInit = true;

    SpritesAnimator lastClickedLevelSpritesAnimator;

    bool arenaModeActive = false;

    public GameObject loadingObject;

    /// <summary>
    /// Only the first MAIN_MENU_BUTTONS_COUNT entries (one fewer once ads are removed) are laid
    /// out. RearrangeMainButtons reorders this array in place.
    /// </summary>
    public RectTransform[] mainMenuButtons;

    /// <summary>
    /// Element 0 is the previous-entry arrow and element 1 the next-entry arrow, as the Zombipedia
    /// navigation handlers toggle them.
    /// </summary>
    public GameObject[] ZombiePediaNavigateArrows;

    Telrolin.Plugins.IAP.ProductInfo[] products;    

	static bool heyzapInitialized = false;

    void Awake()
    {                 
        // Gives the shop the main menu canvas as its parent before any Start runs. OnShop assigns
        // it again each time the shop opens.
        shopCanvas.GetComponent<ShopMenu>().parentObject = mainMenuCanvas;
        RestoreOldPrefs();
    }

    void RestoreOldPrefs()
    {
        // Runs at most once per install: the flag at the end is stored even when no old
        // preferences were found.
        if(PlayerPrefs.GetInt("oldprefsrestored",0) == 1)
        {
            return;
        }
        AndroidJavaObject settings = null;
        try
        {
           // Reads an Android SharedPreferences file through the Unity activity. Any exception,
           // such as when the call is not possible on this platform, returns without setting the
           // flag, so the import is tried again on the next launch.
           settings = Appboy.AppboyBinding.AppboyUnityActivity.Call<AndroidJavaObject>("getSharedPreferences", "ragewars1", 0);

        }catch(System.Exception)
        {
            return;
        }
        if(settings != null)
        {
            for(int i = 0; i < Constants.InGameSettings.TOTAL_LEVEL_COUNT; i++)
            {
                // Old keys are "+" followed by the 1-based level number and map to the 0-based
                // unlock key. For example, "+11" unlocks index 10 and also sets boss flag 1.
                if(settings.Call<bool>("getBoolean", "+" + (i+1), false))
                {
                    PlayerPrefs.SetInt(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + i, 1);
                    if(i == 10)
                    {
                        PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + 1, 1);
                    }else if (i == 20)
                    {
                        PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + 2, 1);
                    }else if (i == 30)
                    {
                        PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + 3, 1);
                    }
                }
            }
        }
        // Set after the loop so a finished import is never repeated.
        PlayerPrefs.SetInt("oldprefsrestored", 1);
    }

    void LevelUnlockTest(int maxLevelNumber)
    {
        // Boss flags are 1-based and only increase in step with the thresholds below. For example,
        // maxLevelNumber 15 sets boss flag 1 and then unlocks levels 0 through 15 inclusive.
        int worldBitIndex = 1;

        if(maxLevelNumber > 9)
        {
            PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + worldBitIndex++, 1);
        }
        if (maxLevelNumber > 19)
        {
            PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + worldBitIndex++, 1);
        }
        if (maxLevelNumber > 29)
        {
            PlayerPrefs.SetInt(Constants.InGameSettings.BossDeadString + worldBitIndex++, 1);
        }
        for (int i = 0; i <= maxLevelNumber; i++)
        {
            string levelUnlockerStr = string.Format(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", i);
            PlayerPrefs.SetInt(levelUnlockerStr, 1);
        }   
    }

    void IntroVideo()
    {
        // IntroMovieIsLoaded is a static flag, not a pref. The intro therefore plays once per app
        // run, and later returns to this scene go straight to InitMenu.
        if (!Constants.MenuSettings.IntroMovieIsLoaded)
        {
            PlayVideo("lmd_intro.mp4", FullScreenMovieControlMode.CancelOnInput); 
            Constants.MenuSettings.IntroMovieIsLoaded = true;
        }
        else
        {
            InitMenu();
        }
    }

    void InGameVideo()
    {
        PlayVideo("game_intro.mp4", FullScreenMovieControlMode.Hidden);
        // Saved so the game intro is queued only when this pref is still 0.
        PlayerPrefs.SetInt(Constants.InGameSettings.INTRO_MOVIE_PLAYED, 1);
    }

    void RearrangeMainButtons()
    {        
        // True when the ads-removed pref is 1. One button slot is then dropped from the layout.
        bool adsActive = PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 1 ? true : false;
        int count = adsActive ? Constants.MenuSettings.MAIN_MENU_BUTTONS_COUNT - 1 : Constants.MenuSettings.MAIN_MENU_BUTTONS_COUNT;

        Debug.Log("Menu Buttons Count is " + count);

        if (adsActive && firstInit)
        {
			firstInit = false; 
            // Swaps the last button with the one at index 3 and hides the button now in the last
            // slot, which is the one that was at index 3. The old last button takes its place
            // among the laid-out entries.
            RectTransform button = mainMenuButtons[Constants.MenuSettings.MAIN_MENU_BUTTONS_COUNT - 1];
            mainMenuButtons[Constants.MenuSettings.MAIN_MENU_BUTTONS_COUNT - 1] = mainMenuButtons[3];
            mainMenuButtons[3] = button;


            mainMenuButtons[Constants.MenuSettings.MAIN_MENU_BUTTONS_COUNT - 1].gameObject.SetActive(false);
			

        }
       

        // The canvas width is split into count equal steps, and the row is centred. For example,
        // width 1000, count 5 and button width 100 give a step of 200 and an offset of (1000 - 800
        // - 100) / 2 = 50, placing buttons at 50, 250, 450, 650 and 850.
        float distance = mainMenuCanvas.GetComponent<RectTransform>().sizeDelta.x / count;
        float firstButtonOffset = (mainMenuCanvas.GetComponent<RectTransform>().sizeDelta.x - ((count - 1) * distance) - mainMenuButtons[0].sizeDelta.x) * 0.5f;

        for (int i = 0; i < ( adsActive ? Constants.MenuSettings.MAIN_MENU_BUTTONS_COUNT - 1 : Constants.MenuSettings.MAIN_MENU_BUTTONS_COUNT); i++)
        {
            Vector2 position = mainMenuButtons[i].anchoredPosition;
            // Only x changes; each button keeps its own y.
            mainMenuButtons[i].anchoredPosition = new Vector2(firstButtonOffset + (i * distance), position.y);
        }                
    }

    public void RearrangeButtonsAfterAdsRemove(string value)
    {
        // The string argument is ignored. This reruns the layout so the slot count reflects the
        // ads-removed pref.
        RearrangeMainButtons();
    }

    void InitMenu()
    {
        blackBackground.SetActive(false);

        arenaModeActive = false;
        currentWorldIndex = 0;
        // Both sliders default to 0.5 when nothing has been saved. The music source follows the
        // slider right away.
        MusicSlider.value = PlayerPrefs.GetFloat(Constants.MenuSettings.MUSIC_VOLUME_PREF, 0.5f);
        SfxSlider.value = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        backgroundMusic.volume = MusicSlider.value;
        PlayerPrefs.SetInt(Constants.MenuSettings.INTRO_VIDEO_LOADED, 1);
        int firstTimeStart = PlayerPrefs.GetInt(Constants.MenuSettings.FIRST_TIME_START_PREF, 0);
        backgroundMusic.Play();
        // The first ever start records the flag and opens the hero select instead of the main menu.
        if (firstTimeStart == 0)
        {
            PlayerPrefs.SetInt(Constants.MenuSettings.FIRST_TIME_START_PREF, 1);
            ShowCharacterSelect(true);
        }
        else
        {
            ActivateMainMenu();
        }

        Application.targetFrameRate = 60;
        // Level 0 is always unlocked so the first world always has a playable level.
        PlayerPrefs.SetInt(string.Format(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", 0), 1);

        if (PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 0)
        {
			// Delayed by two seconds through Invoke. It is skipped entirely once ads are removed.
			Invoke("ShowCrossPromo", 2f);
            
        }
        Telrolin.Plugins.Ads.AdsController.Instance.ResetShowInterstitialFlag();
        
    }

    void ShowCrossPromo()
    {
        Appboy.AppboyBinding.LogCustomEvent("ShowCrossPromo");
    }

    void CancellInAppPurchasingListeners()
    {
     
    }

    void PlayVideo(string videoPath, FullScreenMovieControlMode mode)
    {
        StartCoroutine(PlayVideoCoroutine(videoPath, mode));
    }

    private IEnumerator PlayVideoCoroutine(string videoPath, FullScreenMovieControlMode mode)
    {
        Handheld.PlayFullScreenMovie(videoPath, Color.black, mode);
        // Waits one frame after starting the movie before deciding which step follows. The control
        // mode tells which video was played.
        yield return new WaitForEndOfFrame();
        if (mode == FullScreenMovieControlMode.CancelOnInput) // Intro Video
        {


            // After the intro, the game intro is queued only if it has never played. Otherwise the
            // menu opens.
            if (PlayerPrefs.GetInt(Constants.InGameSettings.INTRO_MOVIE_PLAYED, 0) == 0) // play in game video
            {
                Invoke("InGameVideo", 0.5f);
            }
            else
            {
                InitMenu();
            }
        }
        else if (mode == FullScreenMovieControlMode.Hidden)
        {
            // Hidden mode is used only by InGameVideo, so the chain ends in InitMenu after the
            // game intro.
            InitMenu();
        }
    }
    // Use this for initialization
    void Start () {

        // Resets the time scale to 1. The Invoke delays below run on scaled time and would not
        // fire at a time scale of 0.
        Time.timeScale = 1;
        
        Invoke("IntroVideo", 0.5f);

        // Here the meaning is reversed compared with RearrangeMainButtons: true means ads have not
        // been removed.
        bool adsActive = PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 1 ? false : true;
        Telrolin.Plugins.Ads.AdsController.Instance.SetUsegeStatus(adsActive);

        RearrangeMainButtons();
    }


   

    public void OnPlayGame()
    {
        for(int i = 0; i < playSubButtons.Length; i++)
        {
            // Each sub-button flips its own state. The settings sliders are closed, and the shop
            // button shows only while the play sub-buttons are hidden.
            playSubButtons[i].SetActive(!playSubButtons[i].activeSelf);
        }
        settingSlidersParent.SetActive(false);
        shopButton.SetActive(!playSubButtons[0].activeSelf);
    }

    public void OnSettings()
    {
        // Works like OnPlayGame but in reverse: the sliders toggle, the play sub-buttons close,
        // and the shop button shows only while the sliders are hidden.
        settingSlidersParent.SetActive(!settingSlidersParent.activeSelf);
        for (int i = 0; i < playSubButtons.Length; i++)
        {
            playSubButtons[i].SetActive(false);
        }
        shopButton.SetActive(!settingSlidersParent.activeSelf);
    }

    public void OnScores()
    {
        Telrolin.Plugins.GameServices.GameServiceController.Instance.OpenLeaderboard();      
    }

    

    public void OnShop()
    {
        // Only the Canvas component is disabled, so the main menu object stays active underneath
        // the shop.
        mainMenuCanvas.GetComponent<Canvas>().enabled = false;
        shopCanvas.SetActive(true);
        shopCanvas.GetComponent<Canvas>().enabled = true;
        shopCanvas.GetComponent<ShopMenu>().parentObject = mainMenuCanvas;       
    }

    public void OnZombipedia()
    {        
        mainMenuCanvas.SetActive(false);        
        zombipediaCanvas.SetActive(true);
        zpCurrSel =0 ;
        int selectedChar = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
        // The start entry depends on the saved hero. The arrow objects are not reset here.
        if (heroZombieIndices[selectedChar] == 0)
        {
            zpCurrSel = 1;
        }
        ActivateZombipediaChar();
    }
    

    public void OnStory()
    {

    }

    public void OnRemoveAd()
    {
        if (PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 1)
        {
            return;
        }
        // Does nothing when ads are already removed. Otherwise the purchase goes through the shop
        // menu.
        shopMenu.BuyRemoveAds();
    }

    public void OnRateUs()
    {
        GoToRageWarsStorePage();
    }

    public void OnShowMores()
    {
        Telrolin.Plugins.ExternalServices.ExternalServiceController.Instance.OpenMoreApps();
    }

    public void OnArenaMode()
    {
        shopMenu.CancellInAppPurchasingListeners();
        // The static arena flag must be set before the scene loads so the level can read it.
        Constants.InGameSettings.IsArenaModeEnabled = true;
        ActivateLoading();
        backgroundMusic.Stop();
       
        Application.LoadLevel("Level_31");
    }

    void ActivateMainMenu()
    {
        mainMenuCanvas.SetActive(true);
    }

    public void OnSelectStart()
    {
        // Saves the character browsed on the select screen. Going back through
        // OnBackFromCharSelect leaves the saved choice unchanged.
        PlayerPrefs.SetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, selectedCharacter);
        selectCharCanvas.SetActive(false);
        ActivateMainMenu();
        
    }

    public void OnStoryMode()
    {
        mainMenuCanvas.SetActive(false);
        worldSelectorCanvas.SetActive(true);
        // Opens the world of the last played level. For example, last level 23 with 10 levels per
        // world gives world 2.
        currentWorldIndex = PlayerPrefs.GetInt("LastPlayedLevel", 0) / Constants.MenuSettings.LEVEL_COUNT_PER_WORLD;
        ActivateCurrentWorld();
    }

    public void ShowCharacterSelect(bool firstTime = false)
    {
        selectedCharacter = PlayerPrefs.GetInt(Constants.MenuSettings.SELECTED_CHARACTER_PREF, 0);
        ActivateCharacter();
        mainMenuCanvas.SetActive(false);
        selectCharCanvas.SetActive(true);
        // On the first start only selectBtns[1] is shown. On every later visit it is hidden and
        // the other two are shown.
        selectBtns[0].SetActive(!firstTime);
        selectBtns[1].SetActive(firstTime);
        selectBtns[2].SetActive(!firstTime);
    }

    public void OnMusicValueChanged()
    {
        // The value is read from the currently selected UI object. A change while nothing is
        // selected, such as one set from code, writes nothing.
        if (!EventSystem.current.currentSelectedGameObject)
            return;

        Slider musicSlider = EventSystem.current.currentSelectedGameObject.GetComponent<Slider>();
        PlayerPrefs.SetFloat(Constants.MenuSettings.MUSIC_VOLUME_PREF, musicSlider.value);
        backgroundMusic.volume = musicSlider.value;
    }

    public void OnSfxValueChanged()
    {
        if (!EventSystem.current.currentSelectedGameObject)
            return;

        Slider sfxSlider = EventSystem.current.currentSelectedGameObject.GetComponent<Slider>();
        PlayerPrefs.SetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, sfxSlider.value);
    }

    public void OnBackFromCharSelect()
    {
        selectCharCanvas.SetActive(false);
        ActivateMainMenu();
    }

    void ActivateCharacter()
    {
        for (int i = 0; i < charactersParent.childCount; i++)
        {
            charactersParent.GetChild(i).gameObject.SetActive(i == selectedCharacter);
        }
        // The label text comes from the name of the active child object.
        characterNameLbl.text = charactersParent.GetChild(selectedCharacter).name;       
    }

    public void OnNextChar()
    {
        // Wraps forward. For example, with 3 characters, index 2 goes to 0.
        selectedCharacter = (selectedCharacter + 1) % charactersParent.childCount;
        ActivateCharacter();
    }

    public void OnPrevChar()
    {
        selectedCharacter--;
        if (selectedCharacter < 0)
        {
            selectedCharacter = charactersParent.childCount - 1;
        }
        ActivateCharacter();
    }

    public void PlayBossVideo(int videoId)
    {
        string movieName = "world_" + videoId + "_ending.mp4";
        Handheld.PlayFullScreenMovie(movieName, Color.black,
               FullScreenMovieControlMode.CancelOnInput);
    }



    /// <summary>
    /// The arrows hide at the ends, although next and previous themselves wrap around.
    /// </summary>
    void ActivateCurrentWorld()
    {
        worldSelectionBtns[0].SetActive(currentWorldIndex > 0);
        worldSelectionBtns[1].SetActive(currentWorldIndex < worldParents.Length - 1);
        for (int i = 0; i < worldParents.Length; i++)
        {
            // Boss flags are 1-based, so world i reads flag i+1. The last child of each world is
            // shown when that flag is set, and child 2 of the following world is shown when it is
            // not.
            string worldUnlockedStr = Constants.InGameSettings.BossDeadString + (i + 1).ToString();
            bool worldUnlocked = PlayerPrefs.GetInt(worldUnlockedStr) == 1;
            worldParents[i].transform.GetChild(worldParents[i].transform.childCount - 1).gameObject.SetActive(worldUnlocked);
            worldParents[i].SetActive(i == currentWorldIndex);            

            if (i < worldParents.Length - 1)
            {
                worldParents[i + 1].transform.GetChild(2).gameObject.SetActive(!worldUnlocked);
            }
        }
        // Level buttons start at child index 3 of a world parent. For example, world 1 with 10
        // levels per world checks level keys 10 to 19 against children 3 to 12.
        int childCountWithoutButtons = 3;
        int firstIndexInWorld = currentWorldIndex * Constants.MenuSettings.LEVEL_COUNT_PER_WORLD;
        int lastIndexInWorld = currentWorldIndex * Constants.MenuSettings.LEVEL_COUNT_PER_WORLD + Constants.MenuSettings.LEVEL_COUNT_PER_WORLD;
        for (int i = childCountWithoutButtons, stageTester = firstIndexInWorld; i < Constants.MenuSettings.LEVEL_COUNT_PER_WORLD+ childCountWithoutButtons; i ++ , stageTester++)
        {
            Transform activeWorld = worldParents[currentWorldIndex].transform.GetChild(i);
            string levelUnlockedStr = string.Format(Constants.MenuSettings.LEVEL_UNLOCKED_PREF + "{0}", stageTester);
            bool levelUnlocked = PlayerPrefs.GetInt(levelUnlockedStr, 0) == 1;
            // A level counts as locked when its Image is disabled. OnLoadLevel checks that same
            // Image to ignore presses on locked levels.
            activeWorld.GetComponent<Image>().enabled = levelUnlocked;
            if (activeWorld.childCount > 0)
                activeWorld.GetChild(0).gameObject.SetActive(!levelUnlocked);
            // Any unlocked level above 0 in the shown world sets the tutorial-done flag.
            if(stageTester > 0)
            {
                if (levelUnlocked)
                {
                    PlayerPrefs.SetInt(Constants.InGameSettings.TUTORIAL_DONE, 1);
                }
            }
        }
    }



    public void OnBackFromWorldSelector()
    {
        worldSelectorCanvas.SetActive(false);
        ActivateMainMenu();
    }

    public void OnNextWorld()
    {
        // Wraps from the last world back to 0. OnPreviousWorld wraps the other way.
        currentWorldIndex = (currentWorldIndex + 1) % (worldParents.Length);
        ActivateCurrentWorld();
    }

    public void OnPreviousWorld()
    {
        currentWorldIndex--;
        if (currentWorldIndex < 0)
        {
            currentWorldIndex = worldParents.Length - 1;
        }
        ActivateCurrentWorld();
    }

    void ActivateLoading()
    {
        loadingObject.SetActive(true);
        // Also enables the Blur effect, which requires that component on the main camera.
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Blur>().enabled = true;
    }

    public void OnLoadLevel()
    {
        GameObject levelBtn = EventSystem.current.currentSelectedGameObject;
        if (!levelBtn || !levelBtn.GetComponent<Image>().enabled)
            return;
        shopMenu.CancellInAppPurchasingListeners();

        string lowerCaseName = levelBtn.name.ToLower();
        // Button names must be "level" followed by an integer, in any case. For example, "Level7"
        // in world 2 with 10 levels per world loads build index 27.
        int indexInside = int.Parse(lowerCaseName.Substring("level".Length));

        int absoluteIndex = currentWorldIndex * Constants.MenuSettings.LEVEL_COUNT_PER_WORLD + indexInside;
        ActivateLoading();

        backgroundMusic.Stop();

        Application.LoadLevel(absoluteIndex);
        // Clears the arena flag that OnArenaMode sets, so this level runs in story mode.
        Constants.InGameSettings.IsArenaModeEnabled = false;        
    }

    

    public void OnBackFromZombipedia()
    {
        zombipediaCanvas.SetActive(false);
        ActivateMainMenu();
    }

    void ActivateZombipediaChar()
    {

        for(int i = 0; i < zpHeroImgsParent.childCount; i++)
        {
            zpHeroImgsParent.GetChild(i).gameObject.SetActive(i == zpCurrSel);
        }
    }

    public void OnZombipediaNext()
    {        
        // Moving forward onto the last entry hides the next arrow. Any forward move shows the
        // previous arrow again.
        zpCurrSel = (zpCurrSel + 1)% zpHeroImgsParent.childCount;
        if(zpCurrSel == zpHeroImgsParent.childCount -1)
        {
            ZombiePediaNavigateArrows[1].SetActive(false);
         }
        ZombiePediaNavigateArrows[0].SetActive(true);
        ActivateZombipediaChar();
    }

    public void OnZombipediaPrev()
    {
        zpCurrSel--;
        // Wraps from 0 to the last entry. Reaching entry 0 hides the previous arrow.
        if (zpCurrSel <0)
        {
            zpCurrSel = zpHeroImgsParent.childCount - 1;
        }
        if(zpCurrSel ==0)
        {
            ZombiePediaNavigateArrows[0].SetActive(false);
        }
        ZombiePediaNavigateArrows[1].SetActive(true);
        ActivateZombipediaChar();
    }

    public void OnZombipediaSound()
    {
        float sfxVol = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);

        // Plays the AudioSource of every active child at the saved effects volume. The default
        // volume is 0.5.
        foreach(Transform child in zpHeroImgsParent)
        {
            if (child.gameObject.activeSelf)
            {
                AudioSource thisSource = child.gameObject.GetComponent<AudioSource>();
                thisSource.volume = sfxVol;
                thisSource.Play();
            }
        }
       
    }

    public void ButtonTapPlay()
    {
        // Plays through the AudioSource on this object at the saved effects volume, so taps can
        // overlap as one-shots.
        GetComponent<AudioSource>().PlayOneShot(buttonTapClip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
    }

    public void OnShowInfo()
    {        
          // Unlike the startup chain, this playback continues with no follow-up step.
          Handheld.PlayFullScreenMovie("game_intro.mp4", Color.black,
                FullScreenMovieControlMode.CancelOnInput);      
    }

    public void OnFacebookLike()
    {
       
    }

    public void OnBackFromInfo()
    {
        infoCanvas.SetActive(false);
        ActivateMainMenu();
    }

    public void GoToRageWarsStorePage()
    {
        Telrolin.Plugins.ExternalServices.ExternalServiceController.Instance.OpenRateUs();      
    }
    
}

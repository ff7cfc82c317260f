/*
 * Handles the in-game pause panel, using the gameDirector inherited from InGameCanvas. Resuming
 * unpauses the game; if a weapon was changed in the pause shop, it also clears the HUD weapon
 * bonus and applies the new weapon. When ads are not removed, it brings back the banner.
 * Restarting and quitting to the menu both reset the kill counters, hide the HUD and unpause
 * before loading a scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : InGameCanvas {
    InGameCanvas inGameCanvas;

	void Awake () {
        
    }

    void Start () {
        base.ProcessCanvasInAction();

    }

	void Update () {
	
	}

    public void ResumeGame()
    {
        
        gameDirector.PauseGame(false);
        if (Constants.InGameSettings.WeaponChangedInShop)
        {            
            inGameCanvas = gameDirector.InGameHudCanvasPrefab.GetComponent<InGameCanvas>();
            inGameCanvas.DisableWeaponBonus();
            gameDirector.ChangeDefaultWeaponAfterPauseShop();
        }

        if(PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 0)
        {
            Telrolin.Plugins.Ads.AdsController.Instance.ShowBannerAd(true);
        }
    }

    public void RestartGame()
    {        
        GlobalStats.KillstreakCounter = 0;        
        GlobalStats.LevelKillsCounter = 0;
        gameDirector.InGameHudCanvasPrefab.SetActive(false);        
        // Unpauses before the scene loads, so the next scene starts at normal speed.
        gameDirector.PauseGame(false);
        ShowLoading();
        Application.LoadLevel(Application.loadedLevel);
    }

    public void GoToMenu()
    {
        GlobalStats.KillstreakCounter = 0;         
        GlobalStats.LevelKillsCounter = 0;
        gameDirector.InGameHudCanvasPrefab.SetActive(false);        
        gameDirector.PauseGame(false);
        ShowLoading();
        Application.LoadLevel("MenuScene");
        // The banner is hidden only when ads are not removed, since only then can one be showing.
        if(PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 0)
        {
            Telrolin.Plugins.Ads.AdsController.Instance.HideBannerAd();
        }
    }
  

}

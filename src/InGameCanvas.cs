/*
 * Runs the in-game HUD: the health, weapon-bonus, level-progress and rage bars, the placement of
 * the touch controls around a banner ad, the status texts, and a staged tutorial for first play.
 * Most timed behaviour uses Invoke and InvokeRepeating with method names as strings. Each
 * repeating timer cancels itself when its bar reaches its limit, and skips ticks while
 * gameDirector.GamePaused is set. Tutorial progress lives in static flags in
 * Constants.InGameSettings and moves forward through NextTutorial and delayed
 * TutorialAfterSomeTime calls. Init must run before any timer ticks, because every tick reads
 * gameDirector.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Telrolin.Plugins.Ads;

public class InGameCanvas : MonoBehaviour {
	public GameObject LifeBarObject;
	public GameObject RageMeter;
	public GameObject WeaponMeterObject;
	public GameObject PauseButtonObject;
	
	public float IpadHudScaleConst;
	public float PCHudScaleConst;

	/// <summary>
	/// GotNewWeapon indexes this array and WeaponNamesArray with the weapon number minus one, so
	/// both need one entry per weapon number in the same order.
	/// </summary>
	public Sprite[] HudBonusIconArray;
	public Sprite[] RageButtonSpritesArray;
	public string[] WeaponNamesArray;
	public Text WeaponNameTextObject;
	
	// Progress bars
	public Image HealthProgressImage;
	public Image WeaponBarProgressImage;
	public Image GameProgressBarImage;
	public Image RageBarProgressImage;
	
	public Sprite RageButtonImgOff;
	public Sprite RageButtonImgOn;
	
	public Image RageIconImg;
	public Image BonusIconImg;
	
	public Button RageButton;
	public GameObject PauseButton;
	
	protected GameDirector gameDirector;
	
	private Color rageBarColorOff = new Color(0.6509804f, 0.6509804f, 0.6509804f);
	private Color rageBarColorOn;
	
	/// <summary>
	/// True from a successful rage press until MinimizeRageBar empties the bar; while true,
	/// CanvasButtonCallback ignores further rage presses.
	/// </summary>
	private bool rageIsEnabled;
	/// <summary>
	/// Set when the rage bar empties, so MinimizeRageBar makes no further decrements. It is cleared
	/// on the first FillUpRageBar tick.
	/// </summary>
	private bool rageIsDown;
	
	private bool weaponMeterIsEnabled;
	
	// Status text objects
	public Text KillStreakText;
	public Text RageText;
	public Text LevelNameText;
	public GameObject TrueStoryMeme;
	
	/// <summary>
	/// Limits the meme in ShowKillStreakStatus to one showing for the life of this canvas.
	/// </summary>
	private bool trueStoryShown;

	public GameObject ShopCanvasPrefab;
	public GameObject loadingObjectPrefab;
	
	/// <summary>
	/// Target height for status texts: NewTextActivated compares shifted texts against it, and
	/// ShowLevelCompletedStatus places the level text at it. On iPad, RepositioninGameTextes raises
	/// it to 160.
	/// </summary>
	public float textAlignmentInitialPos = 120.0f;
	public float textAlignmentVertOffset = 50.0f;
	public GameObject[] textAnimObjects;
	
	// Tutorial
	public GameObject TutorialTextObject;
	public string[] TutorialTexts;
	public string[] TutorialTexts_PC;
	
	// Boss stuff
	private float bannerOffset;
	public string[] characterNamesInXml;
	public string[] zombieNamesInXml;

	public GameObject MoveJoystick;
	public GameObject ShootJoystick;
	public GameObject LevelProgress;

	/// <summary>
	/// RearrangeGameHud places the move joystick, shoot joystick and rage button relative to these
	/// positions, or restores them exactly.
	/// </summary>
	private Vector2 MoveJoystickStartPos;
	private Vector2 ShootJoystickStartPos;
	private Vector2 LevelProgressStartPos;
	private Vector2 RageButtonStartPos;

	private float joystickStartDeltaY;
	private bool adIsAvailable;
	private bool checkAd;

	private bool needRemapJoysticks;
	private bool pc_Version;
	// Use this for initialization
	void Awake () {
		// A stored value of 0 means the tutorial has never finished. The touch controls start
		// hidden, and each tutorial stage reveals one of them.
		if (PlayerPrefs.GetInt(Constants.InGameSettings.TUTORIAL_DONE) == 0) {
			Constants.InGameSettings.TUTORIAL_MODE = true;
			Constants.InGameSettings.TUTORIAL_JUMP = true;
			
			PauseButton.SetActive(false);
			MoveJoystick.SetActive(false);
			ShootJoystick.SetActive(false);
			RageButton.gameObject.SetActive(false);
			LevelProgress.SetActive(false);
			
			Constants.InGameSettings.TUTORIAL_ENEMIES_RUN = false;
		} else {
			Constants.InGameSettings.TUTORIAL_ENEMIES_RUN = true;
		}

		// On mobile, the joysticks and rage button move down by the banner height when ads are
		// removed. Otherwise they move up by the iPad banner height on iPad and stay put
		// elsewhere. Index 1 of BannerAdHeights is used for iPad and index 0 otherwise.
		if (Constants.InGameSettings.MobileVersion) {
			if (ShootJoystick) {
				if (PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 1) {
					MoveJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(MoveJoystick.GetComponent<RectTransform>().anchoredPosition.x, MoveJoystick.GetComponent<RectTransform>().anchoredPosition.y - (DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] : Constants.InGameSettings.BannerAdHeights[0]));
					ShootJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(ShootJoystick.GetComponent<RectTransform>().anchoredPosition.x, ShootJoystick.GetComponent<RectTransform>().anchoredPosition.y - (DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] : Constants.InGameSettings.BannerAdHeights[0]));
					RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition.x, RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition.y - (DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] : Constants.InGameSettings.BannerAdHeights[0]));
				} else {
					MoveJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(MoveJoystick.GetComponent<RectTransform>().anchoredPosition.x, MoveJoystick.GetComponent<RectTransform>().anchoredPosition.y + (DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] : 0f));
					ShootJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(ShootJoystick.GetComponent<RectTransform>().anchoredPosition.x, ShootJoystick.GetComponent<RectTransform>().anchoredPosition.y + (DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] : 0f));
					RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition.x, RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition.y + (DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] : 0f));
				}
				// The Joystick components are switched on 0.1 s later, after the positions above
				// are applied. GetComponentInChildren with true also finds inactive children,
				// which matters when the tutorial has hidden the joysticks.
				Invoke("EnableJoysticksAfterTime", 0.1f);
			}
		} else {
			// Without a touch build, the on-screen pause button, joysticks and rage button are all
			// hidden.
			PauseButton.SetActive(false);
			MoveJoystick.SetActive(false);
			ShootJoystick.SetActive(false);
			RageButton.gameObject.SetActive(false);
		}
	}

	private void EnableJoysticksAfterTime() {
		ShootJoystick.GetComponentInChildren<Joystick>(true).enabled = true;
		MoveJoystick.GetComponentInChildren<Joystick>(true).enabled = true;
	}

	private void AvailableAdAfterTime() {
		adIsAvailable = true;
		checkAd = true;
	}

	private void RearrangeGameHud() {
		if (AdsController.Instance.BannerAdIsLoaded) {
			// With a banner loaded, the offset is twice the iPad banner height on iPad and the
			// plain phone banner height elsewhere. It is added to each saved start position, so
			// repeated calls do not add up.
			float offsetY = DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] * 2 : Constants.InGameSettings.BannerAdHeights[0];
			MoveJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(MoveJoystickStartPos.x, MoveJoystickStartPos.y + offsetY);
			ShootJoystick.GetComponent<RectTransform>().anchoredPosition = new Vector2(ShootJoystickStartPos.x, ShootJoystickStartPos.y + offsetY);
			RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(RageButtonStartPos.x, RageButtonStartPos.y + offsetY);
			offsetY = Constants.InGameSettings.TUTORIAL_MODE ? 0f : (DeviceOptions.IsIpad() ? offsetY / 2 : offsetY);
		} else {
			MoveJoystick.GetComponent<RectTransform>().anchoredPosition = MoveJoystickStartPos;
			ShootJoystick.GetComponent<RectTransform>().anchoredPosition = ShootJoystickStartPos;
			RageButton.gameObject.GetComponent<RectTransform>().anchoredPosition = RageButtonStartPos;
		}
	}

	// Use this for initialization
	void Start () {
		// On iPad, the status texts are moved before any of them is shown.
		if (DeviceOptions.IsIpad()) {
			RepositioninGameTextes();
		}
		
		// Tutorial
		if (Constants.InGameSettings.TUTORIAL_MODE) {
			// The first tutorial prompt uses index 1 of the chosen text array, which matches the
			// jump stage set in Awake.
			TutorialTextObject.GetComponent<Text>().text = Constants.InGameSettings.MobileVersion ? TutorialTexts[1] : TutorialTexts_PC[1];
			TutorialTextObject.SetActive(true);
			Debug.Log("Tutorial - Update text");
		} else {
			TutorialTextObject.SetActive(false);
		}
		
		// Keeps the rage bar colour as set up in the scene.
		rageBarColorOn = RageBarProgressImage.color;
		
		// Arena and boss levels have no progress bar, so its parent is hidden. Otherwise
		// GameProgressBarProgress is polled at a fixed interval, and the first poll dereferences
		// gameDirector, so Init must have run by then.
		if (!Constants.InGameSettings.IsArenaModeEnabled && !Constants.InGameSettings.IsBossLevel) {
			GameProgressBarImage.fillAmount = 0f;
			InvokeRepeating("GameProgressBarProgress", Constants.InGameSettings.GAME_PROGRESS_BAR_UPDATE_INTERVAL, Constants.InGameSettings.GAME_PROGRESS_BAR_UPDATE_INTERVAL);
		} else {
			GameProgressBarImage.transform.parent.gameObject.SetActive(false);
		}		
	}
	
	/// <summary>
	/// Moves the tutorial forward one stage after the delay scheduled by NextTutorial. Jump leads
	/// to move (text 0, move joystick fades in), move leads to shoot (text 2, shoot joystick,
	/// enemies start running), and shoot leads to rage (text 3, rage button). Setting TUTORIAL_MODE
	/// back to true lets NextTutorial listen for the new stage's input.
	/// </summary>
	private void TutorialAfterSomeTime() {
		if (Constants.InGameSettings.TUTORIAL_JUMP) {
			Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK = true;
			Constants.InGameSettings.TUTORIAL_JUMP = false;
			Constants.InGameSettings.TUTORIAL_MODE = true;
			TutorialTextObject.GetComponent<Text>().text = Constants.InGameSettings.MobileVersion ? TutorialTexts[0] : TutorialTexts_PC[0];
			if (Constants.InGameSettings.MobileVersion) {
				MoveJoystick.SetActive(true);
				MoveJoystick.GetComponent<Animator>().SetTrigger("fade_start");					
			}
		} else if (Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK) {
			Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK = false;
			Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK = true;
			Constants.InGameSettings.TUTORIAL_MODE = true;
			if (Constants.InGameSettings.MobileVersion) {
				ShootJoystick.SetActive(true);
				TutorialTextObject.SetActive(true);
				ShootJoystick.GetComponent<Animator>().SetTrigger("fade_start");
			}
			TutorialTextObject.GetComponent<Text>().text = Constants.InGameSettings.MobileVersion ? TutorialTexts[2] : TutorialTexts_PC[2];
			Constants.InGameSettings.TUTORIAL_ENEMIES_RUN = true;
		} else if (Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK) {
			if (Constants.InGameSettings.MobileVersion) {
				TutorialTextObject.SetActive(true);
				RageButton.gameObject.SetActive(true);
				RageButton.gameObject.GetComponent<Animator>().SetTrigger("fade_start");
			}
			TutorialTextObject.GetComponent<Text>().text = Constants.InGameSettings.MobileVersion ? TutorialTexts[3] : TutorialTexts_PC[3];
			Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK = false;
			Constants.InGameSettings.TUTORIAL_RAGE = true;
			Constants.InGameSettings.TUTORIAL_MODE = true;
		}
	}
	
	/// <summary>
	/// Checks the player's input against the current tutorial stage. On success it clears
	/// TUTORIAL_MODE, so input during the delay cannot schedule the next stage twice, and then
	/// schedules the next step. Only one stage flag is set at a time, so the order of the checks
	/// does not change which branch runs.
	/// </summary>
	public void NextTutorial(Vector2 moveVector, bool shouldJump, Vector2 shootDirection, bool isOnRage) {
		float delay = 3.0f;
		if (Constants.InGameSettings.TUTORIAL_MODE) {
			if (Constants.InGameSettings.TUTORIAL_LEFT_JOYSTICK) {
				// Any horizontal move counts, for example an x of 0.01.
				if (Mathf.Abs(moveVector.x) > 0) {
					if (Constants.InGameSettings.MobileVersion) {
						MoveJoystick.GetComponent<Animator>().SetTrigger("no_fade");
					}
					TutorialTextObject.GetComponent<Text>().text = string.Empty;
					Constants.InGameSettings.TUTORIAL_MODE = false;
					TutorialTextObject.SetActive(true);
					Invoke("TutorialAfterSomeTime", delay);
				}
			} else if (Constants.InGameSettings.TUTORIAL_JUMP) {
					if (shouldJump) {
						Constants.InGameSettings.TUTORIAL_MODE = false;
						TutorialTextObject.GetComponent<Text>().text = string.Empty;
						TutorialTextObject.SetActive(true);
						Invoke("TutorialAfterSomeTime", delay);
					}
				} else if (Constants.InGameSettings.TUTORIAL_RIGHT_JOYSTICK) {
					// The shoot stage passes only when one axis of the shoot direction exceeds 0.5
					// in magnitude. The next stage waits 6 s, twice the delay, and the prompt is
					// blanked after 1 s.
					if (Mathf.Abs(shootDirection.x) > 0.5f || Mathf.Abs(shootDirection.y) > 0.5f) {
						if (Constants.InGameSettings.MobileVersion) {
							ShootJoystick.GetComponent<Animator>().SetTrigger("no_fade");
							RageButton.gameObject.GetComponent<Animator>().SetTrigger("fade_start");
						}
						Invoke("TutorialAfterSomeTime", 2 * delay);
						Invoke("DismissTutorialTextInTime", 1f);
						Constants.InGameSettings.TUTORIAL_MODE = false;
					}
				} else if (Constants.InGameSettings.TUTORIAL_RAGE && isOnRage) {
					if (Constants.InGameSettings.MobileVersion) {
						RageButton.gameObject.GetComponent<Animator>().enabled = false;
						RageButton.gameObject.SetActive(true);
					}
					Constants.InGameSettings.MORE_ENEMIES_ON_TUTORIAL = true;
					Constants.InGameSettings.TUTORIAL_MODE = false;
					Constants.InGameSettings.TUTORIAL_RAGE = false;
					Invoke("ReadyForFinalDescription", delay * 4);
				}
		}
	}

	private void DismissTutorialTextInTime() {
		TutorialTextObject.GetComponent<Text>().text = string.Empty;
	}

	private void ReadyForFinalDescription() {
		Constants.InGameSettings.MORE_ENEMIES_ON_TUTORIAL = false;
		// The final prompt is the last entry of the chosen array, so the arrays need more than
		// four entries for it to differ from the rage prompt at index 3.
		TutorialTextObject.GetComponent<Text>().text = Constants.InGameSettings.MobileVersion ? TutorialTexts[TutorialTexts.Length - 1] : TutorialTexts_PC[TutorialTexts_PC.Length - 1];
		Invoke("DismissTutorial", 2.5f);
	}
	
	/// <summary>
	/// Ends the tutorial. It stores TUTORIAL_DONE as 1, hides the banner and reloads the current
	/// scene, so the next Awake takes the normal-play branch.
	/// </summary>
	private void DismissTutorial() {
		Constants.InGameSettings.TUTORIAL_MODE = false;
		TutorialTextObject.SetActive(false);
		PlayerPrefs.SetInt(Constants.InGameSettings.TUTORIAL_DONE, 1);
		AdsController.Instance.HideBannerAd();
		Application.LoadLevel(Application.loadedLevel);
	}
	
	private void RepositioninGameTextes() {
		// Status texts sit higher on iPad. The three texts move up 40 units in world space, not in
		// anchored space.
		textAlignmentInitialPos = 160f;
		
		float textOffset = 40.0f;
		LevelNameText.transform.position = new Vector3(LevelNameText.transform.position.x, LevelNameText.transform.position.y + textOffset, LevelNameText.transform.position.z);
		KillStreakText.transform.position = new Vector3(KillStreakText.transform.position.x, KillStreakText.transform.position.y + textOffset, KillStreakText.transform.position.z);
		RageText.transform.position = new Vector3(RageText.transform.position.x, RageText.transform.position.y + textOffset, RageText.transform.position.z);
	}
	
	/// <summary>
	/// Scales the life, weapon and rage meters uniformly. It then moves the weapon meter by twice
	/// repositionDelta and the rage meter by repositionDelta, so the stacked meters keep their
	/// spacing. Nothing happens if LifeBarObject is unassigned.
	/// </summary>
	void RescaleHud(float scaleConst, float repositionDelta) {
		if (LifeBarObject) {
			LifeBarObject.transform.localScale = new Vector3(scaleConst, scaleConst, scaleConst);
			WeaponMeterObject.transform.localScale = new Vector3(scaleConst, scaleConst, scaleConst);
			RageMeter.transform.localScale = new Vector3(scaleConst, scaleConst, scaleConst);

			WeaponMeterObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(WeaponMeterObject.GetComponent<RectTransform>().anchoredPosition.x, WeaponMeterObject.GetComponent<RectTransform>().anchoredPosition.y + 2 * repositionDelta);
			RageMeter.GetComponent<RectTransform>().anchoredPosition = new Vector2(RageMeter.GetComponent<RectTransform>().anchoredPosition.x, RageMeter.GetComponent<RectTransform>().anchoredPosition.y + repositionDelta);
		}
	}
	
	/// <summary>
	/// The sound volume comes from the SFX volume preference, which defaults to 0.5.
	/// </summary>
	public virtual void ButtonClickSound() {
		GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		GetComponent<AudioSource>().Play();
	}
	
	void Update () {
	}
	
	/// <summary>
	/// Ticks while rage is active and drains RAGE_BAR_MINIMIZE_STEP per tick. That constant is also
	/// the tick interval: a step of 0.01 drains a full bar in 100 ticks about 0.01 s apart.
	/// Image.fillAmount is clamped to 0..1, so the bar lands exactly on 0.
	/// </summary>
	private void MinimizeRageBar() {
		if (rageIsDown||gameDirector.GamePaused)
			return;
		
		RageBarProgressImage.fillAmount -= Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP;
		
		// When the bar is empty, rage switches off in the director and in the camera shake. After
		// RAGE_BAR_MAXIMIZE_DELAY, refilling starts at the same step and interval.
		if (RageBarProgressImage.fillAmount <= 0.0f) {
			if (IsInvoking("MinimizeRageBar"))
				CancelInvoke("MinimizeRageBar");
			
			rageIsEnabled = false;
			gameDirector.OnActivateRage(rageIsEnabled);
			Camera.main.GetComponent<CameraShake>().EnableRageCameraShake(false);
			rageIsDown = true;
			InvokeRepeating("FillUpRageBar", Constants.InGameSettings.RAGE_BAR_MAXIMIZE_DELAY, Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP);
		}
	}
	
	/// <summary>
	/// Refills the rage bar a step per tick. It makes the rage button fully opaque again and
	/// re-enables it unless rage is active. Clamping stops the fill at 1, and at that point the
	/// timer cancels itself.
	/// </summary>
	private void FillUpRageBar() {
		if (gameDirector.GamePaused)
			return;
		RageButton.GetComponent<Image>().color = new Color(RageButton.GetComponent<Image>().color.r, RageButton.GetComponent<Image>().color.g, RageButton.GetComponent<Image>().color.b, 1.0f);
		RageButton.enabled = !rageIsEnabled;
		rageIsDown = false;
		RageBarProgressImage.fillAmount += Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP;
		if (RageBarProgressImage.fillAmount >= 1.0f) {
			if (IsInvoking("FillUpRageBar"))
				CancelInvoke("FillUpRageBar");
			RageBarProgressImage.fillAmount = 1.0f;
			rageIsDown = false;
		}
	}
	
	private void GameProgressBarProgress() {
		if (gameDirector.GamePaused)
			return;
		
		// The fill is the counter reported by enemyManager divided by TotalEnemyCount. Once it
		// reaches 1, polling stops and the bar's parent is hidden.
		GameProgressBarImage.fillAmount = gameDirector.enemyManager.GetTotalEnemiesCounter() / gameDirector.enemyManager.TotalEnemyCount;
		
		if (GameProgressBarImage.fillAmount >= 1.0f) {
			if (IsInvoking("GameProgressBarProgress"))
				CancelInvoke("GameProgressBarProgress");

			GameProgressBarImage.transform.parent.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Drains the weapon-bonus bar a step per tick. The bonus ends at 0.3, not 0: with a step of
	/// 0.01 it lasts 70 ticks. The character then gets the default weapon back and the meter is
	/// hidden.
	/// </summary>
	private void WeaponMeterProgress() {
		if (gameDirector.GamePaused)
			return;
		
		WeaponBarProgressImage.fillAmount -= Constants.InGameSettings.WEAPON_BAR_MINIMIZE_STEP;
		
		if (WeaponBarProgressImage.fillAmount <= 0.3f) {
			if (IsInvoking("WeaponMeterProgress"))
				CancelInvoke("WeaponMeterProgress");
			gameDirector.SetDefaultWeaponToCharacter();
			WeaponBarProgressImage.transform.parent.gameObject.SetActive(false);
		}
	}

	protected void ShowLoading() {
		// Creates the loading object at the origin and activates it. This method does not keep a
		// reference to it.
		GameObject loadingObj = Instantiate(loadingObjectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		loadingObj.SetActive(true);
	}
	
	public void TextAnimationFinished(GameObject child) {
	}
	
	/// <summary>
	/// Moves every visible text except current up by textAlignmentVertOffset; a text counts as
	/// visible when its x scale is above 0.01. With an initial position of 120 and an offset of 50,
	/// a text at 40 moves to 90 and counts as still in range, while one at 100 moves to 150. If no
	/// text ends at or below the initial position, or none were visible, TextAnimationFinished is
	/// called for current.
	/// </summary>
	private void NewTextActivated(Transform current) {
		int activeTextCounter = 0;
		bool appropriateTextFound = false;
		
		for (int i = 0 ; i < textAnimObjects.Length; i++) {
			if (textAnimObjects[i].GetComponent<RectTransform>().localScale.x > 0.01f && current != textAnimObjects[i].transform) {
				Vector2 pos = textAnimObjects[i].GetComponent<RectTransform>().anchoredPosition;
				pos += new Vector2(0f, textAlignmentVertOffset);
				textAnimObjects[i].GetComponent<RectTransform>().anchoredPosition = pos;
				
				if (pos.y <= textAlignmentInitialPos && !appropriateTextFound) {
					appropriateTextFound = true;
				}
				
				activeTextCounter++;
			}
		}
		
		if (!appropriateTextFound || activeTextCounter == 0) {
			TextAnimationFinished(current.gameObject);
		}
	}
	
	/// <summary>
	/// Parses offset with float.Parse, which throws on non-numeric text. It then lowers the life
	/// bar, weapon meter, pause button and rage meter by that amount. A second call before
	/// MoveTopControlsUp lowers them again and overwrites the saved offset, so only the last offset
	/// is restored.
	/// </summary>
	void MoveTopControlsDown(string offset) {
		bannerOffset = float.Parse(offset);
		float repositionFactor = 1.0f;
		
		print("move controls down: " + repositionFactor);
		
		LifeBarObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0f, this.bannerOffset * repositionFactor);
		WeaponMeterObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0f, this.bannerOffset * repositionFactor);
		PauseButtonObject.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0f, this.bannerOffset * repositionFactor);
		RageMeter.GetComponent<RectTransform>().anchoredPosition -= new Vector2(0f, this.bannerOffset * repositionFactor);
	}
	
	/// <summary>
	/// Raises the same four controls by the last offset saved in MoveTopControlsDown. Before any
	/// Down call the saved offset is 0, so nothing moves.
	/// </summary>
	void MoveTopControlsUp() {
		float repositionFactor = 1.0f;
		
		print("move controls up: " + repositionFactor);
		
		LifeBarObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, this.bannerOffset * repositionFactor);
		WeaponMeterObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, this.bannerOffset * repositionFactor);
		PauseButtonObject.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, this.bannerOffset * repositionFactor);
		RageMeter.GetComponent<RectTransform>().anchoredPosition += new Vector2(0f, this.bannerOffset * repositionFactor);
	}
	// ***********************************************************************************
	// Public functions
	// ***********************************************************************************
	public virtual void Init() {
		ProcessCanvasInAction();
	}
	
	protected virtual void ProcessCanvasInAction() {
		// Looks up the director by the object name "GameDirector"; it throws if that object or its
		// component is missing.
		gameDirector = GameObject.Find("GameDirector").GetComponent<GameDirector>();
	}
	
	public virtual void ProcessCharacterHealth(float health) {
		if (HealthProgressImage) {
			HealthProgressImage.fillAmount = health;
		}
	}
	
	/// <summary>
	/// Starts or restarts the weapon-bonus countdown from a full bar. Any running countdown is
	/// cancelled first, so two timers never drain together. weapon must be 1 or more and no larger
	/// than the array lengths.
	/// </summary>
	public virtual void GotNewWeapon(int weapon) {
		WeaponBarProgressImage.transform.parent.gameObject.SetActive(true);
		
		if (IsInvoking("WeaponMeterProgress"))
			CancelInvoke("WeaponMeterProgress");
		
		WeaponBarProgressImage.fillAmount = 1.0f;
		InvokeRepeating("WeaponMeterProgress", Constants.InGameSettings.WEAPON_BAR_MINIMIZE_STEP, Constants.InGameSettings.WEAPON_BAR_MINIMIZE_STEP);
		BonusIconImg.sprite = HudBonusIconArray[weapon-1];
		WeaponNameTextObject.text = WeaponNamesArray[weapon-1];
	}
	
	public void GoToShop() {
		GameObject shopCanvas = Instantiate(ShopCanvasPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		ShopMenu sc = shopCanvas.GetComponent<ShopMenu>();
		shopCanvas.GetComponent<Canvas>().enabled = true;
		shopCanvas.name = Constants.MenuSettings.SHOP_CANVAS_NAME;
		sc.parentObject = this.gameObject;
		sc.shouldDestroy = true;
		shopCanvas.gameObject.SetActive(true);
		
		// Clears the shop weapon-change flag as the shop opens, so only a change made during this
		// visit sets it.
		Constants.InGameSettings.WeaponChangedInShop = false;
	}
	
	/// <summary>
	/// Id 0 is the rage button and id 1 is the pause button. The two checks are separate ifs, so
	/// each id triggers only its own action.
	/// </summary>
	public void CanvasButtonCallback(int buttonIdNumber) {
		if (buttonIdNumber == 0 && !this.rageIsEnabled) {
			// Rage starts only when the bar is above 0.1. The button is dimmed to alpha 0.5 and
			// disabled, draining starts, and any refill still running is cancelled so the two
			// timers don't fight.
			if (this.RageBarProgressImage.fillAmount > 0.1f) {
				TutorialTextObject.GetComponent<Text>().text = string.Empty;
				RageButton.gameObject.GetComponent<Animator>().enabled = false;
				rageIsEnabled = true;
				this.gameDirector.OnActivateRage(this.rageIsEnabled);
				Camera.main.GetComponent<CameraShake>().EnableRageCameraShake(true);
				RageButton.GetComponent<Image>().color = new Color(RageButton.GetComponent<Image>().color.r, RageButton.GetComponent<Image>().color.g, RageButton.GetComponent<Image>().color.b, 0.5f);
				RageButton.enabled = !rageIsEnabled;
				
				InvokeRepeating("MinimizeRageBar", Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP, Constants.InGameSettings.RAGE_BAR_MINIMIZE_STEP);
				
				if (IsInvoking("FillUpRageBar"))
					CancelInvoke("FillUpRageBar");
				
				ShowRageStatus();
			}
		}
		if (buttonIdNumber == 1) {	
			gameDirector.PauseGame(true);
			ButtonClickSound();
		}
	}
	
	// ***********************************************************************************
	// Character status processing
	// ***********************************************************************************
	public void ShowKillStreakStatus(int killStreakCount) {
		// The taunt replaces the label only above U_MAD_BRO_KILL_COUNT. With a constant of 10, a
		// count of 10 shows "Killstreak  10X" and a count of 11 shows "U MAD BRO??  11X".
		string chant = killStreakCount > Constants.InGameSettings.U_MAD_BRO_KILL_COUNT ? "U MAD BRO??  " : "Killstreak  ";
		KillStreakText.text = chant + killStreakCount + "X";
		
		// The Animator is turned off and back on before the trigger, so the status animation
		// starts again even if it is already playing.
		if (KillStreakText.GetComponent<Animator>().enabled == true) {
			KillStreakText.GetComponent<Animator>().enabled = false;
		}
		KillStreakText.GetComponent<Animator>().enabled = true;
		KillStreakText.GetComponent<Animator>().SetTrigger("showstatus");
		KillStreakText.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		KillStreakText.GetComponent<AudioSource>().Play();
		
		// The meme shows on the first count that is a multiple of the constant. PlayOneShot scales
		// by the preference on top of the source volume set to the same preference, so 0.5 plays
		// at 0.25.
		if (killStreakCount % Constants.InGameSettings.U_MAD_BRO_KILL_COUNT == 0 && !trueStoryShown) {
			TrueStoryMeme.GetComponent<Animator>().SetTrigger("show");
			trueStoryShown = true;
			
			if (TrueStoryMeme.GetComponent<AudioSource>()) {
				AudioClip srcClip = TrueStoryMeme.GetComponent<AudioSource>().clip;
				TrueStoryMeme.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
				TrueStoryMeme.GetComponent<AudioSource>().PlayOneShot(srcClip, PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f));
			}
		}
	}
	
	public void ShowRageStatus() {
		RageText.text = "Raaaaaaaaage!!!";
		
		// The same off-and-on Animator toggle as the kill streak text, so each rage press replays
		// the status.
		if (RageText.GetComponent<Animator>().enabled == true) {
			RageText.GetComponent<Animator>().enabled = false;
		}
		
		RageText.GetComponent<Animator>().enabled = true;
		
		RageText.GetComponent<Animator>().SetTrigger("showstatus");	
	}
	/// <summary>
	/// Hides the pause button and plays the level text sound. The level text moves to
	/// textAlignmentInitialPos, and the weapon, kill streak and rage texts are hidden so they
	/// cannot overlap it.
	/// </summary>
	public void ShowLevelCompletedStatus() {
		PauseButton.SetActive(false);
		
		LevelNameText.GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
		LevelNameText.GetComponent<AudioSource>().Play();
		
		LevelNameText.text = "Level Completed!!!";
		
		Vector2 pos = LevelNameText.GetComponent<RectTransform>().anchoredPosition;
		pos.y = textAlignmentInitialPos;
		LevelNameText.GetComponent<RectTransform>().anchoredPosition = pos;
		
		WeaponNameTextObject.gameObject.SetActive(false);
		KillStreakText.gameObject.SetActive(false);
		RageText.gameObject.SetActive(false);
		
		LevelNameText.GetComponent<Animator>().SetTrigger("showstatus");	
	}
	
	/// <summary>
	/// Stops the weapon-bonus countdown and hides its meter only if the countdown is running.
	/// Unlike the natural end in WeaponMeterProgress, it does not give the default weapon back.
	/// </summary>
	public void DisableWeaponBonus() {
		if (IsInvoking("WeaponMeterProgress")) {
			if (IsInvoking("WeaponMeterProgress"))
				CancelInvoke("WeaponMeterProgress");
			WeaponBarProgressImage.transform.parent.gameObject.SetActive(false);
		}
	}
	
	public virtual void Share() {
	}
	
	/// <summary>
	/// Sets the five per-level counters in GlobalStats back to zero.
	/// </summary>
	protected virtual void ResetGlobalStats() {
		GlobalStats.LevelKillsCounter = 0;
		GlobalStats.KillstreakCounter = 0;
		GlobalStats.WeaponsCollectedCounter = 0;
		GlobalStats.HealsUsedCounter = 0;
		GlobalStats.RagesUsedCounter = 0;
	}
}

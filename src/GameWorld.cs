/*
 * Sets up the scrolling game world. Init zeroes the speed on boss or arena stages, collects the
 * children of the second child as backgrounds and publishes the speed to the shared settings. It
 * also shifts the boss escape door and widens the border colliders for the device, then records
 * the sun's start position. Update then lowers the sun by a banner-ad height every frame, using
 * the same arena, level and ads-removed test that Init used. PauseGameWorld switches MoveSpeed
 * between zero and the speed Init saved.
 */
using System.Collections.Generic;
using UnityEngine;

/**
* Class defines custom logic for Game World object
*/
public class GameWorld : MonoBehaviour
{
    private List<Transform> movableBcList;

    private bool moveBackground;
    public float MoveSpeed;
    private float BackgroundsPositionDeltaY = 1f;

    private float previousSpeed;

    private GameObject worldBounders;

    public GameObject[] WorldRandomObjects;

    public GameObject BossEscapeDoor;

    private GameObject sunObject;
    private Vector2 sunStartPosition;

    private bool adsRemoved;

    void Start()
    {
    }

    public void Init()
    {
        // Only a stored value of exactly 1 counts as removed; a missing key reads as 0.
        adsRemoved = PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 1 ? true : false;

        // Stop moving background if we are in this stage
        if (Constants.InGameSettings.IsBossLevel || Constants.InGameSettings.IsArenaModeEnabled)
        {
            this.MoveSpeed = 0.0f;
        }

        this.movableBcList = new List<Transform>();
        // Looking through the backgrounds childs
        foreach (Transform child in transform.GetChild(1))
        {
            this.movableBcList.Add(child);
        }

        // With one background child or none, moveBackground stays false.
        this.moveBackground = movableBcList.Count > 1 ? true : false;

        Constants.InGameSettings.GameWorldSpeed = MoveSpeed;
        // This is captured after the boss/arena zeroing, so unpausing those stages restores 0.
        previousSpeed = MoveSpeed;

        // On iPad and iPhone 4, ResizeWorldBounders expects this object to exist and to have two
        // children that carry a BoxCollider2D.
        this.worldBounders = GameObject.Find("WorldBounders");

        // Setting correct boss escape door position
        if (this.BossEscapeDoor)
        {
            float addValueX = DeviceOptions.IsIpad() ? -2.22f : DeviceOptions.IsIphone4() ? -1.38f : 0.0f;
            this.BossEscapeDoor.transform.position = new Vector2(this.BossEscapeDoor.transform.position.x + addValueX, this.BossEscapeDoor.transform.position.y);
        }

        ResizeWorldBounders();

        // This test must match the one in Update, or SetCorrectSunPosition would run before
        // sunObject is set. The sun is taken to be the last child.
        if (!Constants.InGameSettings.IsArenaModeEnabled && Application.loadedLevel < 11 &&
            !this.adsRemoved)
        {
            this.sunObject = transform.GetChild(transform.childCount - 1).gameObject;
            this.sunStartPosition = this.sunObject.transform.localPosition;
        }
    }

    /**
    * Method resize world bounders depending on current device
    */
    private void ResizeWorldBounders()
    {
        // IPad && Iphone 4 world bounders resize
        if (DeviceOptions.IsIpad() || DeviceOptions.IsIphone4())
        {
            BoxCollider2D topBorder = this.worldBounders.transform.GetChild(0).GetComponent<BoxCollider2D>();
            BoxCollider2D bottomBorder = this.worldBounders.transform.GetChild(1).GetComponent<BoxCollider2D>();

            // Inside this branch only 5 or 4 can result, so an iPad border 3 units wide becomes
            // 15.
            float width = DeviceOptions.IsIpad() ? 5.0f : DeviceOptions.IsIphone4() ? 4.0f :  1.0f;

            topBorder.size = new Vector2(topBorder.size.x * width, topBorder.size.y);
            bottomBorder.size = new Vector2(bottomBorder.size.x * width, bottomBorder.size.y);
        }
    }

	// Update is called once per frame
	void Update ()
    {
        // Fire sky ball correction
        if (!Constants.InGameSettings.IsArenaModeEnabled && !this.adsRemoved && 
            Application.loadedLevel < 11)
        {
            this.SetCorrectSunPosition();
        }
	}

    /**
    * Method pauses the game world(Background)
    * @param bool pauseFlag
    */
    public void PauseGameWorld(bool pauseFlag)
    {
        // Restores the speed captured in Init, not any later value assigned to MoveSpeed.
        this.MoveSpeed = pauseFlag ? 0.0f : this.previousSpeed;
    }

    /**
        * Method set correct Sun object position in game world
        */
    private void SetCorrectSunPosition()
    {
        // The offset is applied to the stored start position, so it does not build up over frames.
        // For example, a phone height of 50 lowers the sun by 0.5 units; on iPad the second height
        // is doubled first.
        float addHeight = DeviceOptions.IsIpad() ? Constants.InGameSettings.BannerAdHeights[1] * 2.0f : Constants.InGameSettings.BannerAdHeights[0];
        float percentValue = addHeight / 100.0f;

        this.sunObject.transform.localPosition = new Vector2(this.sunStartPosition.x, this.sunStartPosition.y - percentValue);
    }
}

/*
 * Runs the in-game store screen: weapon slots, face unlocks, ad removal and restore, with state
 * kept in PlayerPrefs and InAppsController. OnEnable reads the saved selections, lays out the
 * weapon list, subscribes to store events and then starts store initialization. The product data,
 * purchase and restore callbacks update prefs and call UpdateShopSelection to redraw. Products 0
 * and 1 are the remove-ads and face-unlock purchases, and products from index 2 map to weapon
 * slots from 1. LoadingIndicator sets a spinner flag that blocks repeated purchase taps.
 */
using Appboy;
using Telrolin.Plugins.Ads;
using Telrolin.Plugins.IAP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class ShopMenu : MonoBehaviour
{
    public Transform shopImagesParent;

    public GameObject shopSelectButton;

    int currSelWeapon;
    int currSelFace;
    [HideInInspector]
    public GameObject parentObject;
    [HideInInspector]
    public bool shouldDestroy;

    /// <summary>
    /// X position of the selection marker. Its y is copied from the selected slot whenever the
    /// layout is refreshed.
    /// </summary>
    float selectedWeaponThickImgX = -77;
    public Sprite[] WeaponsButtonImages;
    public Sprite[] FacesButtonImages;
    public Button WeaponsButton;
    public Button FacesButton;

    public GameObject WeaponsSheet;
    public GameObject FacesSheet;

    public GameObject WeaponSelectImage;
    public Transform StoreItemsParent;
    public GameObject[] WeaponStoreItemsList;
    public GameObject FacesParentObject;

    public GameObject UnlockFacesButton;
    public GameObject DefaultFaceThumbnail;
    public GameObject RestoreButton;


    /// <summary>
    /// Tab state, where 1 means that tab shows its active sprite. Both start at 0, so either tab
    /// button works on the first press.
    /// </summary>
    private int weaponsButtonImagesCounter;
    private int facesButtonImagesCounter;


    private ProductInfo[] products;
    /// <summary>
    /// True while the native spinner is shown. The purchase buttons return early while it is set,
    /// which blocks a second purchase.
    /// </summary>
    private bool activityIndicatorIsShown = false;

    void Start()
    {
    }

    private void InitStartData()
    {
        // Weapon slot 0 is marked unlocked on every open, so there is always an owned weapon to
        // select.
        PlayerPrefs.SetInt(Constants.MenuSettings.WEAPON_UNLOCKED_IN_STORE + string.Format("{0}", 0), 1);

        currSelWeapon = PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, 0);
        currSelFace = PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_FACE_PREF, 0);

        if (PlayerPrefs.GetInt(Constants.MenuSettings.FACES_ARE_UNLOCKED, 0) == 1)
        {
            FacesPurchased(string.Empty);
            if (currSelFace != 0)
            {
                // The pref holds the real face id, and subtracting 3 undoes
                // GetRealCharacterFaceIdWithFaceId; for example, a stored 5 gives child 2.
                int faceId = currSelFace - 3;
                SetFaceThumbnail(faceId);

            }
        }
        else
        {
            SetFaceThumbnail(0);
        }
    }

    private void SetFaceThumbnail(int faceId)
    {
        int realFaceId = GetRealCharacterFaceIdWithFaceId(faceId);
        DefaultFaceThumbnail.GetComponent<Image>().sprite = FacesParentObject.transform.GetChild(faceId).GetComponent<Image>().sprite;
        PlayerPrefs.SetInt(Constants.InGameSettings.DEFAULT_FACE_PREF, realFaceId);
    }

    void OnEnable()
    {
        RestoreButton.SetActive(false);

        InitStartData();
        UpdateShopSelection(string.Empty);

        // The handlers are attached before InitializeStore so that the product data callback it
        // raises has a listener.
        InAppsController.Instance.OnProductDataRecieved += OnStoreProductsRecived;
        InAppsController.Instance.OnProductPurchaseComplete += OnPurchaseProduct;
        InAppsController.Instance.OnProductRestoreComplete += OnRestoreProducts;
        InAppsController.Instance.OnProductRestoreFailed += OnRestoreProductsFailed;
        InAppsController.Instance.OnProductPurchaseFailed += OnPurchaseProductFailed;

        InAppsController.Instance.InitializeStore();
    }

    public void BuyRemoveAds()
    {
        if (activityIndicatorIsShown)
            return;

        LoadingIndicator(true);

        // If the store is not initialized, no purchase starts and the indicator is hidden again.
        if (InAppsController.Instance.StoreIsInitialized)
            InAppsController.Instance.PurchaseProduct(products[0]);
        else
            LoadingIndicator(false);
    }

    private void OnStoreProductsRecived(ProductInfo[] products)
    {
        // Kept for later use, because BuyRemoveAds and UnlockFaces read products[0] and
        // products[1] and so depend on this callback having run.
        this.products = products;

        int productId = 2;
        for (int i = productId; i < products.Length; i++)
        {
            // Product i fills weapon slot i - 1; for example, product 2 goes to slot 1 and product
            // 3 to slot 2.
            GameObject storeItem = WeaponStoreItemsList[i - productId + 1];

            // The unlock key uses the list slot, as OnPurchaseProduct writes it.
            if (PlayerPrefs.GetInt(Constants.MenuSettings.WEAPON_UNLOCKED_IN_STORE + (i - productId + 1)) == 0 && storeItem.transform.childCount > 0)
            {
                // Child 0 of a store item is its price label. UpdateShopSelection later replaces
                // this text with the localized price once the store is initialized.
                storeItem.transform.GetChild(0).gameObject.GetComponent<Text>().text = products[i].Price.ToString();
            }
        }

        UpdateShopSelection(string.Empty);
    }

    void OnPurchaseProduct(UnityEngine.Purchasing.Product product, bool purchased)
    {
        LoadingIndicator(false);

        var productInfo = InAppsController.Instance.GetProductInfo(product);

        // Searches the slots by alias. The matching slot is marked unlocked and saved as the
        // default weapon. Non-weapon products match no slot and fall through to the checks below.
        for (int i = 0; i < WeaponStoreItemsList.Length; i++)
        {
            WeaponStoreItem storeItem = WeaponStoreItemsList[i].GetComponent<WeaponStoreItem>();

            if (storeItem && storeItem.itemAlias == productInfo.Alias)
            {
                PlayerPrefs.SetInt(Constants.MenuSettings.WEAPON_UNLOCKED_IN_STORE + i, 1);
                LoadingIndicator(false);
                storeItem.AlreadyBought = true;
                currSelWeapon = i;

                PlayerPrefs.SetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, currSelWeapon);

                break;
            }
        }

        if (productInfo.Alias == products[0].Alias)
        {
            // Remove-ads purchase: it is recorded as an Appboy user attribute and as a pref, ad
            // usage is switched off, and the main menu buttons are rearranged.
            AppboyBinding.SetCustomUserAttribute("RemoveAds", true);
            PlayerPrefs.SetInt(Constants.MenuSettings.AdsRemovedStr, 1);

            AdsController.Instance.SetUsegeStatus(false);

            if (parentObject)
            {
                // The menu component is taken from the main camera; parentObject only decides
                // whether to look for it.
                MainMenu parentComponent = Camera.main.GetComponent<MainMenu>();

                if (parentComponent)
                {
                    parentComponent.RearrangeButtonsAfterAdsRemove(string.Empty);
                }
            }
        }

        if (productInfo.Alias == products[1].Alias)
            FacesPurchased(string.Empty);
            
        UpdateShopSelection(string.Empty);
    }

    void OnPurchaseProductFailed(UnityEngine.Purchasing.Product product, PurchaseFailureReason reason)
    {
        LoadingIndicator(false);
    }

    void OnRestoreProducts()
    {
        RestoreButton.SetActive(false);
        LoadingIndicator(false);
        PlayerPrefs.SetInt(Constants.MenuSettings.RestoredKey, 1);
    }

    void OnRestoreProductsFailed()
    {
        LoadingIndicator(false);
    }

    /// <summary>
    /// Must run before this object is destroyed, because the events keep references to these
    /// handlers. OnBackFromShop calls it on the destroy path.
    /// </summary>
    public void CancellInAppPurchasingListeners()
    {
        InAppsController.Instance.OnProductDataRecieved -= OnStoreProductsRecived;
        InAppsController.Instance.OnProductPurchaseComplete -= OnPurchaseProduct;
        InAppsController.Instance.OnProductRestoreComplete -= OnRestoreProducts;
        InAppsController.Instance.OnProductRestoreFailed -= OnRestoreProductsFailed;
        InAppsController.Instance.OnProductPurchaseFailed -= OnPurchaseProductFailed;
    }

    public void OnChangeFaces()
    {
        // Acts only when the faces tab is not already active. Index 1 of each sprite array is the
        // look of the active tab.
        if (facesButtonImagesCounter == 0)
        {
            weaponsButtonImagesCounter = 0;
            facesButtonImagesCounter = 1;

            WeaponsButton.image.sprite = WeaponsButtonImages[weaponsButtonImagesCounter];
            FacesButton.image.sprite = FacesButtonImages[facesButtonImagesCounter];

            WeaponsSheet.SetActive(false);
            FacesSheet.SetActive(true);
        }
    }

    public void OnChangeWeapons()
    {
        if (weaponsButtonImagesCounter == 0)
        {
            weaponsButtonImagesCounter = 1;
            facesButtonImagesCounter = 0;

            WeaponsButton.image.sprite = WeaponsButtonImages[weaponsButtonImagesCounter];
            FacesButton.image.sprite = FacesButtonImages[facesButtonImagesCounter];

            WeaponsSheet.SetActive(true);
            FacesSheet.SetActive(false);
        }
    }

    void UpdateShopSelection(string value)
    {
        // Owned weapons stack in a left column at x -154 and locked ones in a right column at x
        // 160. Each column starts at y 225 and steps down by 60. For example, with slots 0 and 2
        // owned and slot 1 locked, slot 0 goes to (-154, 225), slot 2 to (-154, 165) and slot 1 to
        // (160, 225).
        float availablePosY = 225, availablePosY2 = 225, availablePosX = -154;
        float posX = 160;
        float yOffset = -60f;
        int productId = 2;
        for (int i = 0; i < WeaponStoreItemsList.Length; i++)
        {
            GameObject storeItem = WeaponStoreItemsList[i];

            float posX2 = 0;

            if (PlayerPrefs.GetInt(Constants.MenuSettings.WEAPON_UNLOCKED_IN_STORE + i) == 1)
            {
                if (storeItem.transform.childCount > 0)
                {
                    storeItem.transform.GetChild(0).gameObject.SetActive(false);
                }

                storeItem.GetComponent<WeaponStoreItem>().AlreadyBought = true;
                posX2 = availablePosX;

                if (i == currSelWeapon)
                {
                    WeaponSelectImage.transform.localPosition = new Vector2(selectedWeaponThickImgX, WeaponStoreItemsList[currSelWeapon].transform.localPosition.y);
                }

                storeItem.transform.localPosition = new Vector2(posX2, availablePosY);
                availablePosY += yOffset;
            }
            else
            {
                posX2 = posX;

                storeItem.GetComponent<WeaponStoreItem>().AlreadyBought = false;
                storeItem.transform.localPosition = new Vector2(posX2, availablePosY2);

                availablePosY2 += yOffset;

                if (storeItem.transform.childCount > 0 &&
                    InAppsController.Instance.StoreIsInitialized && products != null)
                {
                    // Slot i reads product i + 1, the reverse of the mapping in
                    // OnStoreProductsRecived; for example, slot 1 shows the price of product 2.
                    int productIndexInArray = i + productId - 1;
                    storeItem.transform.GetChild(0).gameObject.GetComponent<Text>().text = products[productIndexInArray].LocalizedPrice;
                }
            }

            storeItem.SetActive(true);
        }

        // Every redraw also hides the spinner, so any callback that ends in a redraw clears it.
        LoadingIndicator(false);
        // Set again after the loop so the marker uses the selected slot's final position. Inside
        // the loop the marker is placed before that slot is moved.
        WeaponSelectImage.transform.localPosition = new Vector2(selectedWeaponThickImgX, WeaponStoreItemsList[currSelWeapon].transform.localPosition.y);
    }

    public void OnShopSelect()
    {
        // Reads the in-game unlock key, not the store key that purchases write. Slot 0 always
        // counts as unlocked.
        string strWeaponUnlockedInShopKey = string.Format(Constants.InGameSettings.WEAPON_UNLOCKED_PREF + "{0}", currSelWeapon);

        bool weaponUnlocked = PlayerPrefs.GetInt(strWeaponUnlockedInShopKey, 0) == 1 || currSelWeapon == 0;
        bool weaponAlreadySelected = currSelWeapon == PlayerPrefs.GetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, 0);

        // Nothing is redrawn when the selection already matches the default.
        if (weaponAlreadySelected)
            return;

        if (weaponUnlocked)
        {
            PlayerPrefs.SetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, currSelWeapon);

            if (shouldDestroy)
            {
                // Raised only when the shop is a destroyable overlay; DismissShop clears it again.
                Constants.InGameSettings.WeaponChangedInShop = true;
            }
        }

        UpdateShopSelection(string.Empty);
    }

    public void LoadingIndicator(bool showFlag)
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);

        if (showFlag)
            Handheld.StartActivityIndicator();
        else
            Handheld.StopActivityIndicator();

        activityIndicatorIsShown = showFlag;
    }
	
	public void BuyWeapon(int weaponId)
    {
        for (int i = 0; i < WeaponStoreItemsList.Length; i++)
        {
            WeaponStoreItem storeItem = WeaponStoreItemsList[i].GetComponent<WeaponStoreItem>();
		    // Matches by image id, not by slot index. An owned item is simply selected, and an
		    // unowned one starts a purchase whose product id is looked up from its alias.
		    if (storeItem.storeItemImgId == weaponId)
		    {
		 	    if (storeItem.AlreadyBought)
		 	    {
		 		    currSelWeapon = i;
                    WeaponSelectImage.transform.localPosition = new Vector2(selectedWeaponThickImgX, WeaponStoreItemsList[currSelWeapon].transform.localPosition.y);

                    PlayerPrefs.SetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, currSelWeapon);

                    UpdateShopSelection(string.Empty);
		 	    }
                else
                {
                    LoadingIndicator(true);

                    string productId = InAppsController.Instance.GetProductIdFromAlias(storeItem.itemAlias);
                    InAppsController.Instance.PurchaseProduct(productId);
                }

		 	    break;
		    }
        }

        // The click sound plays even when no item matches weaponId.
        PlayClickSound();
	}
	
	public void WeaponPurchased(int weaponId)
    {
        for (int i = 0; i < WeaponStoreItemsList.Length; i++)
        {
            WeaponStoreItem storeItem = WeaponStoreItemsList[i].GetComponent<WeaponStoreItem>();
		    // Selects the slot whose image id matches and stops the spinner. Nothing happens if no
		    // slot matches.
		    if (storeItem.storeItemImgId == weaponId)
		    {
                currSelWeapon = i;
                WeaponSelectImage.transform.localPosition = new Vector2(selectedWeaponThickImgX, WeaponStoreItemsList[currSelWeapon].transform.localPosition.y);
			    PlayerPrefs.SetInt(Constants.InGameSettings.DEFAULT_WEAPON_PREF, currSelWeapon);
			
			    UpdateShopSelection(string.Empty);
				LoadingIndicator(false);
		 	    break;
		    }
	    }
	}
	
	public void FacesPurchased(string value)
    {
        foreach (Transform groupTr in FacesParentObject.transform)
        {
            // Every child of FacesParentObject needs a Button component, and each one becomes
            // clickable.
            groupTr.gameObject.GetComponent<Button>().interactable = true;
        }
        UnlockFacesButton.SetActive(false);
        PlayerPrefs.SetInt(Constants.MenuSettings.FACES_ARE_UNLOCKED, 1);
	}
	
	public void UnlockFaces()
    {
        // The sound plays before the spinner check, so a blocked tap still clicks.
        PlayClickSound();

        if (activityIndicatorIsShown)
            return;

        LoadingIndicator(true);

        if (InAppsController.Instance.StoreIsInitialized)
            InAppsController.Instance.PurchaseProduct(products[1]);
        else
            LoadingIndicator(false);
    }

    private int GetRealCharacterFaceIdWithFaceId(int faceId)
    {
        int result = 0;

        // Face 0 stays 0 and any other index is shifted by 3; for example, 1 becomes 4 and 2
        // becomes 5.
        if (faceId > 0)
            result = faceId + 3;

        return result;
    }

	public void ChooseFace(int faceId)
    {
        PlayClickSound();
        SetFaceThumbnail(faceId);
	}

	public void OnNextWeapon()
    {
        // Wraps using the child count of shopImagesParent; for example, with 5 children, slot 4
        // goes to slot 0.
        currSelWeapon = (currSelWeapon + 1) % shopImagesParent.childCount;
        UpdateShopSelection(string.Empty);
	}

	public void OnPrevWeapon()
    {
        currSelWeapon--;
        if (currSelWeapon < 0)
		    currSelWeapon = shopImagesParent.childCount - 1;
        UpdateShopSelection(string.Empty);
	}

    public void OnRestorePurchases()
    {
        InAppsController.Instance.RestoreProducts();

        // The restore success or failure callback hides this spinner.
        LoadingIndicator(true);

        PlayClickSound();
    }

    public void OnBackFromShop()
    {
        LoadingIndicator(false);
        // A destroyable shop unsubscribes first, so no store event reaches the destroyed object.
        if (shouldDestroy)
        {
            CancellInAppPurchasingListeners();
            Destroy(gameObject);
        }
        else
        {
            GetComponent<Canvas>().enabled = false;
            // The hidden shop is deactivated only after a delay equal to the AudioSource clip's
            // length.
            Invoke("DismissShop", GetComponent<AudioSource>().clip.length);
        }

        if (parentObject)
        {
            MainMenu parentComponent = Camera.main.GetComponent<MainMenu>();

            if (parentComponent)
            {
                // Ads may have been removed while the shop was open, so the menu buttons are
                // rearranged before the menu canvas is shown again.
                if (PlayerPrefs.GetInt(Constants.MenuSettings.AdsRemovedStr, 0) == 1)
                {
                    parentComponent.RearrangeButtonsAfterAdsRemove(string.Empty);
                }

                parentObject.GetComponent<Canvas>().enabled = true;
            }
        }
    }

    void DismissShop()
    {
        Constants.InGameSettings.WeaponChangedInShop = false;
        if (shouldDestroy)
            Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }

    public void PlayClickSound()
    {
        // Volume comes from the saved effects volume, or 0.5 when none is stored.
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        GetComponent<AudioSource>().Play();
    }
}

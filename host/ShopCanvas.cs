// The shop canvas: ShopMenu with its tabs, the weapon rows in shop-slot order (Weapon.WeaponType
// order), the faces and their buttons. MenuScene holds one; the level scenes' pause menu
// instantiates it as a prefab.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class ShopCanvas
{
    /// <summary>Weapon names in Weapon.WeaponType order; each paid one is its product's alias.</summary>
    public static readonly string[] WeaponNames = { "DualPistols", "Shotgun", "Akm", "FlameThrower", "RocketLauncher", "Laser", "Chainsaw" };
    public const int FaceCount = 6;

    /// <summary>An active object with its Canvas disabled, so ShopMenu.OnEnable sets up the store
    /// before any purchase button is pressed.</summary>
    public static GameObject Build()
    {
        GameObject canvas = Canvas(Constants.MenuSettings.SHOP_CANVAS_NAME);
        canvas.GetComponent<Canvas>().enabled = false;
        Audio(canvas, "button_tap");
        ShopMenu shop = canvas.Add<ShopMenu>();
        Transform t = canvas.transform;

        shop.WeaponsButtonImages = Sprites("weapons_tab", 2);
        shop.FacesButtonImages = Sprites("faces_tab", 2);
        shop.WeaponsButton = Button("WeaponsTab", t, shop, "OnChangeWeapons", null, -200f, 300f);
        shop.FacesButton = Button("FacesTab", t, shop, "OnChangeFaces", null, 200f, 300f);

        shop.WeaponsSheet = Ui("WeaponsSheet", t, 0f, 0f, 1000f, 500f);
        Transform weapons = shop.WeaponsSheet.transform;
        shop.shopImagesParent = Ui("WeaponImages", weapons, 0f, 0f, 0f, 0f).transform;
        shop.WeaponStoreItemsList = new GameObject[WeaponNames.Length];
        for (int i = 0; i < WeaponNames.Length; i++)
        {
            Image(Ui(WeaponNames[i] + "Image", shop.shopImagesParent, 0f, 0f, 100f, 100f), "shop_" + WeaponNames[i]).raycastTarget = false;
            Button row = Button(WeaponNames[i], weapons, shop, "BuyWeapon", i);
            WeaponStoreItem item = row.gameObject.Add<WeaponStoreItem>();
            item.storeItemImgId = i;
            item.itemAlias = WeaponNames[i];
            // The free weapon has no price label.
            if (i > 0) Label("Price", row.transform);
            shop.WeaponStoreItemsList[i] = row.gameObject;
        }
        shop.WeaponSelectImage = Ui("SelectedWeaponMark", weapons, 0f, 0f, 20f, 20f);
        Image(shop.WeaponSelectImage, "selected_mark").raycastTarget = false;
        Button("PrevWeapon", weapons, shop, "OnPrevWeapon", null, -450f, -250f);
        Button("NextWeapon", weapons, shop, "OnNextWeapon", null, 450f, -250f);
        Button("SelectWeapon", weapons, shop, "OnShopSelect", null, 0f, -250f);

        shop.FacesSheet = Ui("FacesSheet", t, 0f, 0f, 1000f, 500f, false);
        shop.FacesParentObject = Ui("Faces", shop.FacesSheet.transform, 0f, 0f, 0f, 0f);
        for (int i = 0; i < FaceCount; i++)
        {
            Button face = Button("Face" + i, shop.FacesParentObject.transform, shop, "ChooseFace", i, -250f + i * 100f, 0f);
            face.interactable = false;
            face.gameObject.Add<FaceStoreItem>().FaceId = i;
        }
        shop.UnlockFacesButton = Button("UnlockFaces", shop.FacesSheet.transform, shop, "UnlockFaces", null, 0f, -150f).gameObject;
        shop.DefaultFaceThumbnail = Ui("DefaultFace", shop.FacesSheet.transform, 0f, 150f, 100f, 100f);
        Image(shop.DefaultFaceThumbnail, "Face0").raycastTarget = false;

        shop.RestoreButton = Button("ShopRestore", t, shop, "OnRestorePurchases", null, 450f, 300f).gameObject;
        Button("BackFromShop", t, shop, "OnBackFromShop", null, -450f, 300f);
        return canvas;
    }
}

/*
 * Holds per-slot store data that ShopMenu reads and sets.
 */
using UnityEngine;

public class WeaponStoreItem : MonoBehaviour  
{
    public int storeItemImgId;
    public string itemAlias;
	public string storeIdStr;
	public bool AlreadyBought;
}

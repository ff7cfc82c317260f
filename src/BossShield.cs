/*
 * Blocks bullets. Any trigger contact with an object tagged as a bullet removes that bullet and
 * plays the shield sound at the saved effects volume, which defaults to 0.5.
 */
using UnityEngine;

public class BossShield : MonoBehaviour
{
	void Start ()
	{
        GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
	}

	void Update ()
	{
	}

    void OnTriggerEnter2D(Collider2D coll2D)
    {
        if (coll2D.gameObject.tag == Constants.ObjectTags.BULLET_TAG)
        {
            coll2D.gameObject.GetComponent<Bullet>().DestroyBullet();
            GetComponent<AudioSource>().Play();
        }
    }
}

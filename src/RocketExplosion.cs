/*
 * Plays a rocket explosion, with particles and a sound at the saved effects volume, and destroys
 * the object one second later.
 */
using UnityEngine;

public class RocketExplosion : MonoBehaviour
{
    private float particleDestroyTime = 1.0f;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    public void Explode()
    {      
        // Detaching keeps the explosion at its current position, apart from the parent object.
        transform.SetParent(null);
        GetComponent<ParticleSystem>().Play();
        Invoke("DestroyParticleInTime", particleDestroyTime);
        AudioSource explosionSound = GetComponent<AudioSource>();
        explosionSound.volume = PlayerPrefs.GetFloat(Constants.MenuSettings.SFX_VOLUME_PREF, 0.5f);
        // The sound is started only if it is not already playing, so repeated Explode calls do not
        // restart it.
        if (explosionSound && !explosionSound.isPlaying)
        {
            explosionSound.Play();
        }
    }

    void DestroyParticleInTime()
    {
        Destroy(gameObject);
    }
}

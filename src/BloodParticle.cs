/*
 * Plays this blood effect where the bullet that parents it was hit, removes that bullet, and
 * destroys the effect one second later.
 */
using UnityEngine;

public class BloodParticle : MonoBehaviour
{
    private float particleDestroyTime = 1.0f;    

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    public void Bleed()
    {
        transform.parent.gameObject.GetComponent<Bullet>().DestroyBullet();
        // Detaching takes the effect out of the bullet's hierarchy, so it stays where it is and is
        // not bound to the bullet's lifetime.
        transform.SetParent(null);
        GetComponent<ParticleSystem>().Play();
        Invoke("DestroyParticle", particleDestroyTime);
    }

    void DestroyParticle()
    {        
        Destroy(gameObject);
    }
}

/*
 * Passes the death animation event to the Enemy on this object or a parent.
 */
using UnityEngine;

public class ZombieAnimationCallback : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public void DeathAnimationCallback() {
		transform.GetComponentInParent<Enemy>().DeathAnimationCallback();
	}
}

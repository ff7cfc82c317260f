using UnityEngine;

/// <summary>
/// Blast area with an empty Update, so it is never culled or checked for stopping.
/// </summary>
public class RocketBlast : Bullet {


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

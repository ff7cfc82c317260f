using UnityEngine;

/**
 * Class defines logic for world background
 */
public class WorldBackground : MonoBehaviour
{

	[HideInInspector]
	public Vector3 startPosition;
	[HideInInspector]
	public Vector2 endPosition;

	public float MoveSpeed;
	public float tileWidth;

	void Awake () 
	{
		startPosition = transform.localPosition;
		endPosition = new Vector2 (-tileWidth, transform.localPosition.y);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Repeat wraps the offset into 0 to tileWidth, so the tile slides left and then snaps
		// back. With speed 2 and width 10, the offset is 2 at t=6.
		float newPosition = Mathf.Repeat (Time.time * MoveSpeed, tileWidth);
		transform.localPosition = (startPosition + Vector3.left * newPosition);
	}
}

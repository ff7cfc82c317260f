using UnityEngine;

/**
 * Class defines logic for world objects, which appears above the Bottom World Border
 */
public class WorldObject : MonoBehaviour
{

    private Vector3 startPosition;
    private Vector2 endPosition;
    /// <summary>
    /// A fixed 1.5 units per second, unrelated to GameWorld.MoveSpeed, so pausing the world leaves
    /// these objects moving.
    /// </summary>
    private float moveSpeed = 1.5f;
    private float tileWidth = 20.48f;

    // Use this for initialization
    void Start()
    {
        startPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Both conditions are required. The object still moves this frame, because Destroy takes
        // effect after Update.
        if (transform.position.x < 0.0f && 
            Mathf.Abs(Vector2.Distance(transform.position, Camera.main.transform.position)) >= Constants.InGameSettings.WORLD_OBJECT_OUT_OF_BOUND_DELTA)
        {
            Object.Destroy(this.gameObject);
        }

        transform.position = new Vector3(transform.position.x - moveSpeed * Time.deltaTime, transform.position.y, transform.position.z);
    }
}

using UnityEngine;

/// <summary>
/// Holds the id of the face shown by this store item.
/// </summary>
public class FaceStoreItem : MonoBehaviour
{
    /// <summary>
    /// This id is set in the inspector.
    /// </summary>
    public int FaceId;  

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Has no behaviour of its own; Start and Update are empty.
/// </summary>
public class InGameGui : InGameCanvas
{
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
       
	
	}
}

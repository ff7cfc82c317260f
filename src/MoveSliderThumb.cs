using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Has no behaviour; Awake and Update are empty.
/// </summary>
public class MoveSliderThumb : MonoBehaviour {

	void Awake () {
    }
	
	// Update is called once per frame
	void Update () {

    }
}

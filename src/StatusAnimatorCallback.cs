using UnityEngine;

public class StatusAnimatorCallback : MonoBehaviour
{
	// Use this for initialization
	void Start()
    {
	}

	// Update is called once per frame
	void Update()
    {
	}

    /// <summary>
    /// This is called by an animation event when the status text animation ends.
    /// </summary>
    public void AnimationEndCallback()
    {
        // The animator is disabled before the canvas is notified; the parent must carry an
        // InGameCanvas.
        GetComponent<Animator>().enabled = false;
        transform.parent.GetComponent<InGameCanvas>().TextAnimationFinished(gameObject);
        GetComponent<Animator>().SetTrigger("hidestatus");
    }
}

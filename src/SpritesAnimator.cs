/*
 * Plays a sprite sequence on this object's Image at targetFps and restarts it on every enable.
 * Animate cancels pending invokes and schedules UpdateFrame to repeat. At the end of the sequence
 * the animation stops, wraps around, or, when loopDelay is set, pauses and restarts through
 * AssignFirstFrame and RestartLoop.
 */
using UnityEngine;
using UnityEngine.UI;


public class SpritesAnimator : MonoBehaviour
{
    public Sprite[] imagesToAnimate;
    public bool loopMode;
    public int targetFps;
    public float loopDelay;
    public bool animating;

    private int currentIndex;

	void Start()
    {
	
	}

    void Animate(bool flag)
    {
        CancelInvoke();
        currentIndex = 0;
        animating = flag;

        if (flag)
        {
            // One frame per interval; for example, a targetFps of 12 gives about 0.083 s.
            float _interval = 1f / targetFps;
            if (imagesToAnimate.Length > 0)
                InvokeRepeating("UpdateFrame", _interval, _interval);
        }
    }

    void OnEnable()
    {
        Animate(true);
    }

    void UpdateFrame()
    {
        Image img = GetComponent<Image>();
        img.sprite = imagesToAnimate[currentIndex];
        currentIndex++;

        if (currentIndex >= imagesToAnimate.Length)
        {
            if (!loopMode)
                CancelInvoke("UpdateFrame");
            else
            {
                // When loopDelay is 0, the repeating call simply carries on from frame 0.
                currentIndex %= imagesToAnimate.Length;

                if (loopDelay != 0)
                {
                    CancelInvoke("UpdateFrame");
                    CancelInvoke("RestartLoop");

                    // Frame 0 is shown one interval after the last frame and held there.
                    // RestartLoop then resumes from frame 0 once loopDelay has passed.
                    Invoke("AssignFirstFrame", 1f / targetFps);
                    Invoke("RestartLoop", loopDelay);
                }
            }
        }
    }

    void AssignFirstFrame()
    {
        Image img = GetComponent<Image>();
        img.sprite = imagesToAnimate[0];
    }

    void RestartLoop()
    {
        float _interval = 1f / targetFps;
        InvokeRepeating("UpdateFrame", _interval, _interval);
    }

    void Update()
    {
	
	}
}

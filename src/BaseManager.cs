/*
 * Base for timed game-phase managers: Init stores the GameDirector and leaves the manager
 * inactive, Run starts it, and End stops it and marks it done. While active and unpaused, Update
 * adds up frame time into whole seconds.
 */
using UnityEngine;

public class BaseManager : MonoBehaviour {
	
	protected GameDirector gameDirector;
	
	private bool _isActive;
	private float MiliSecondsCounter;
	protected int SecondsCounter;
	
	private bool isDone;
	
	public GameObject[] PrefabObjects;
	
	protected bool IsActive {
		get {
			return _isActive;
		} set {
			_isActive = value;
		}
	}
	
	public bool IsDone {
		get {
			return isDone;
		} set {
			isDone = value;
		}
	}
	
	void Start () {
	
	}
	
	public virtual void Update () {
		
		// Init must run before the first Update, since gameDirector is read here.
		if (gameDirector.GamePaused || !IsActive) {
			return;
		}
		
		MiliSecondsCounter += Time.deltaTime;
		if (MiliSecondsCounter >= 1f) {
			// Resets to zero instead of subtracting one, so the overshoot is dropped: 0.98 + 0.05
			// = 1.03 counts one second and restarts at 0.
			MiliSecondsCounter = 0f;
			SecondsCounter++;
		}
	}
	
	public virtual void Init(GameDirector gameDirector) {
		this.gameDirector = gameDirector;
		IsActive = false;
		isDone = false;
	}
	
	public virtual void Run() {
		IsActive = true;
		isDone = false;
	}
	
	public virtual void End() {
		IsActive = false;
		isDone = true;
	}
}

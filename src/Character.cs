using UnityEngine;

/// <summary>
/// Base of the hero and the enemies: health, movement limits and the damage taken.
/// </summary>
public class Character : MonoBehaviour {

	public float Health;
	public float MaxMoveSpeed;
	public float JumpVelocity;

	protected float maximizeScaleConst = 1f;

	[HideInInspector] public bool Minimized;

	public GameDirector GameDirector { get; set; }

	protected virtual void Init() {
	}

	public virtual void Update() {
	}

	public virtual void Move(Vector2 directionVector) {
	}

	public virtual void Shoot(Vector2 directionVector, bool shootFlag) {
	}

	protected virtual void ProcessDamage(float damage) {
		GetHit(damage);
	}

	protected void GetHit(float damage) {
		Health -= damage;
	}
}

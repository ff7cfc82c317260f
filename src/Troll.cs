/*
 * Flying enemy that patrols between x = -6 and x = 6. Init takes the start direction from the sign
 * of endPosition.x. After each base Move, reaching the edge it is heading to flips both MoveSpeed
 * and the direction.
 */
using UnityEngine;

public class Troll : FlyingRage {
	
	private float LeftMoveX;
	private float RightMoveX;
	
	private Vector2 movementDirection;

	private float edgeMovementDeltaX = 6f;

	// Use this for initialization
	void Start () {
		Init();
	}
	
	protected override void Init() {
		base.Init();
		
		LeftMoveX = -edgeMovementDeltaX;
		RightMoveX = edgeMovementDeltaX;
		// Dividing by the absolute value leaves only the sign: an end x of -9 gives -1.
		movementDirection = new Vector2(endPosition.x / Mathf.Abs(endPosition.x), 0f);
	}
	
	
	public override void Update () {
		base.Update();		
	}
	
	
	public override void Move(Vector2 directionVector) {
		base.Move(directionVector);
		
		if (movementDirection.x == 1f) {
			if (transform.position.x >= RightMoveX) {
				MoveSpeed *= -1f;
				movementDirection = new Vector2(-movementDirection.x, 0f);
			}
		}
		
		if (movementDirection.x == -1f) {
			if (transform.position.x <= LeftMoveX) {
				MoveSpeed *= -1f;
				movementDirection = new Vector2(-movementDirection.x, 0f);
			}
		}
		
	}
	
}

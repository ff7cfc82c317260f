/*
 * Drives an on-screen stick. While the pointer is down, the stick follows it, clamped inside the
 * rectangle from TopLeftEdge to BottomRightEdge. Each frame, the stick's offset from IdlePosition
 * is divided by the radius, and the result is sent as direction events.
 */
using UnityEngine;

namespace Telrolin.HungryNemo.InputManager{
	public class JoystickInputAdapter : InputController {
		
		public Transform StickTransform;

		private float axisX;
		private float axisY;
		
		public Transform TopLeftEdge;
		public Transform BottomRightEdge;
		public Transform IdlePosition;
		
		private float radius = 0;
		private Vector3 edgePoint;
		
		private bool pointerIsOn;
		
		
		private void Start(){
			
			// The radius is the horizontal distance from the top-left edge to the idle point. It
			// is the offset that gives an axis value of 1.
			radius = Mathf.Abs (TopLeftEdge.position.x - IdlePosition.position.x);
			
			// The bottom-right corner is stored in the top-left edge's local space. The clamp
			// below expects its x to be at or above 0 and its y to be at or below 0.
			edgePoint = TopLeftEdge.transform.InverseTransformPoint(BottomRightEdge.position);
		}
		
		// Update is called once per frame
		void Update () {
			
			if(pointerIsOn){
				
				Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				StickTransform.position = new Vector3(mousePos.x, mousePos.y, StickTransform.position.z);
				
				Vector3 relatedPos = TopLeftEdge.transform.InverseTransformPoint(StickTransform.position);
				relatedPos = new Vector3(Mathf.Clamp(relatedPos.x, 0, edgePoint.x),
								     Mathf.Clamp(relatedPos.y,edgePoint.y, 0),
									 0);
										 
				relatedPos = TopLeftEdge.transform.TransformPoint(relatedPos);
				StickTransform.position = relatedPos;
			}
			
			var diff = IdlePosition.position - StickTransform.position;
			
			axisX = -diff.x;
			// For example, with a radius of 2, a stick 1 unit right of idle gives 0.5 and moves
			// right at 0.5. A stick 3 units right gives 1.5, which is capped to 1.
			axisX = Mathf.Min(axisX/radius, 1);
			
			// Offsets of 0.1 or less are a dead zone and raise no event.
			if(Mathf.Abs(axisX) >0.1f){
				OnHorizontalMove(axisX);
			}
			
			axisY = -diff.y;
			axisY = Mathf.Min(axisY/radius, 1);
			
			if(Mathf.Abs(axisY) >0.1f){
				OnVerticalMove(axisY);
			}
		}
		
		private void OnHorizontalMove(float axis){
			if(axis > 0){
				OnMoveRight(Mathf.Abs (axis));                
			}else{
				OnMoveLeft(Mathf.Abs (axis));
			}
		}
		
		
		private void OnVerticalMove(float axis){
			if(axis>0){
				OnMoveUp(Mathf.Abs(axis));
			}else{
				OnMoveDown(Mathf.Abs(axis));
			}
		}
		
		public void  OnPointerEnter(){
			pointerIsOn = true;
		}
		
		public void OnPointerExit(){
			pointerIsOn = false;
			// Snapping back to idle makes both axes zero on the next frame, so movement events
			// stop.
			StickTransform.position = IdlePosition.position;
		}
		
	}
}

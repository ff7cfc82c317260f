/*
 * Base class for movement input. It exposes one event per direction, and each event carries a
 * non-negative magnitude. Subclasses call the protected raisers, and each raiser invokes its event
 * only when it has subscribers.
 */
using UnityEngine;

namespace Telrolin.HungryNemo.InputManager{
	public class InputController : MonoBehaviour {
		
		public event System.Action<float> OnMoveLeftEvent;
		public event System.Action<float> OnMoveRightEvent;
		public event System.Action<float> OnMoveUpEvent;
		public event System.Action<float> OnMoveDownEvent;
		
		protected void OnMoveLeft(float axis){
			if(OnMoveLeftEvent != null){
				OnMoveLeftEvent(axis);
			}
		}
		
		protected void OnMoveRight(float axis){
			if(OnMoveRightEvent != null){
				OnMoveRightEvent(axis);
			}
		}
		
		protected void OnMoveUp(float axis){
			
			if(OnMoveUpEvent != null){
				OnMoveUpEvent(axis);
			}
		}
		
		protected void OnMoveDown(float axis){
			if(OnMoveDownEvent != null){
				OnMoveDownEvent(axis);
			}
		}
		
	}
}

using UnityEngine;

namespace Telrolin.HungryNemo.InputManager{
	/// <summary>
	/// This controller adds nothing to InputController and raises no events itself.
	/// </summary>
	public class JoystickInputController : InputController {
		
		// Use this for initialization
		void Start () {
			
		}
	}
}

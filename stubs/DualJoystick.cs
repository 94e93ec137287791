// Stand-in for the dual touch joystick library: the controller's visibility switch and the left
// stick's input, which the example sets in place of a finger.
using UnityEngine;

public class DualJoystickTouchContoller : MonoBehaviour {
	public bool leftJoystickAlwaysVisible;
}

public class LeftJoystick : MonoBehaviour {
	public Vector3 inputVector;
}

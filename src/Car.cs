/*
 * Passes player input each frame to a car or two-axis aeroplane controller on the same object, and
 * parks it while InCar is false. Desktop input comes from Unity's axes and buttons. Android input
 * comes from tilt, the Control and Sensitivity preferences, and the GameManager and LeftJoystick
 * objects found by tag. The car and aeroplane branches are checked independently, so an object
 * carrying both controllers would get both.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityStandardAssets.Vehicles.Aeroplane;

public class Car : MonoBehaviour {
	public bool InCar;
	public Transform StandPos;
	public Transform Seat;
	public Transform BombPoint;
	public Transform cameraTarget;
	public float maxdist = 5f;
	public float mindist = 3f;
	void Start () {
	}

	void Update () {
		// While unoccupied, an aeroplane gets air brakes on, zero throttle and mass 1000. Entering
		// drops its mass to 1, so collisions move a parked plane far less than a flown one.
		if(!InCar) {
			if(GetComponent<CarUserControl>() != null) {
				GetComponent<CarUserControl>().inCar = false;
				
			}
			if(GetComponent<AeroplaneUserControl2Axis>() != null) {
				GetComponent<AeroplaneUserControl2Axis>().InCar = false;
				GetComponent<AeroplaneUserControl2Axis>().airBrakes = true;
				GetComponent<AeroplaneUserControl2Axis>().throttle = 0f;
				GetComponent<Rigidbody>().mass = 1000;
			}
		} else {
			// Falling below y = -50 while occupied sets GameOver, which GameManager turns into one
			// ad attempt and a scene reload.
			if(transform.position.y < -50) {
				GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().GameOver = true;
			}

				
			if(GetComponent<CarUserControl>() != null) {
				GetComponent<CarUserControl>().inCar = true;
				if(!GameObject.FindGameObjectWithTag("GameManager")
					.GetComponent<GameManager>().isAndroid) {
					GetComponent<CarUserControl>().h = Input.GetAxis("Horizontal");
					GetComponent<CarUserControl>().v = Input.GetAxis("Vertical");
				} else {
					// Control preference 0 steers by device tilt times Sensitivity, so tilt 0.2
					// with Sensitivity 3 gives h = 0.6. Any other value scales GameManager.h,
					// which the left and right buttons ramp. In both cases throttle v is
					// GameManager.v, unscaled.
					if(PlayerPrefs.GetInt("Control") == 0) {
						GetComponent<CarUserControl>().h = Input.acceleration.x
							* PlayerPrefs.GetInt("Sensitivity");
					} else {
						GetComponent<CarUserControl>().h = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().h
							* PlayerPrefs.GetInt("Sensitivity");
					}
					GetComponent<CarUserControl>().v = GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>().v;
					
				}
	
			}
			if(GetComponent<AeroplaneUserControl2Axis>() != null) {
				GetComponent<Rigidbody>().mass = 1;
				GetComponent<AeroplaneUserControl2Axis>().InCar = true;
				if(!GameObject.FindGameObjectWithTag("GameManager")
					.GetComponent<GameManager>().isAndroid) {
					GetComponent<AeroplaneUserControl2Axis>().roll = Input.GetAxis("Horizontal");
					GetComponent<AeroplaneUserControl2Axis>().pitch = Input.GetAxis("Vertical");
					GetComponent<AeroplaneUserControl2Axis>().airBrakes = Input.GetButton("Fire2");
				} else {
					// On Android the left on-screen joystick vector gives roll (x) and pitch (y),
					// and the jump button works as the air brakes.
					GetComponent<AeroplaneUserControl2Axis>().roll = GameObject.FindGameObjectWithTag("LeftJoystick")
					.GetComponent<LeftJoystick>().inputVector.x;
					GetComponent<AeroplaneUserControl2Axis>().pitch = GameObject.FindGameObjectWithTag("LeftJoystick")
					.GetComponent<LeftJoystick>().inputVector.y;
					GetComponent<AeroplaneUserControl2Axis>().airBrakes = GameObject.FindGameObjectWithTag(
						"GameManager").GetComponent<GameManager>().JumpPressed;
				}
			}
		}
	}
}

/*
 * Spins each wheel mesh about its local x axis to match its collider. rpm / 60 * 360 is degrees
 * per second, so 100 rpm gives 600°/s, or 10° per frame at 60 fps.
 */
using UnityEngine;
using UnityEngine.UI;

public class Wheelcar : MonoBehaviour {
    public Transform flWheel;
    public Transform frWheel;
    public Transform rrWheel;
    public Transform rlWheel;

    public WheelCollider flWheelCollider;
    public WheelCollider frWheelCollider;
    public WheelCollider rlWheelCollider;
    public WheelCollider rrWheelCollider;

  
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        flWheel.Rotate(flWheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        frWheel.Rotate(frWheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        rlWheel.Rotate(rlWheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
        rrWheel.Rotate(rrWheelCollider.rpm / 60 * 360 * Time.deltaTime, 0, 0);
    }
}

using UnityEngine;

public class Rotate : MonoBehaviour {
	public Vector3 Rot;
	public float speed = 5;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Rot is degrees per second scaled by speed. For example, Rot (0,1,0) with speed 5 turns
		// 5°/s about Y.
		transform.Rotate(Rot * speed * Time.deltaTime);
	}
}

using UnityEngine;

public class Shooter : MonoBehaviour {
	public Rigidbody bullet;
	public float BulletForce = 800;
	public float firerate = 1;
	float timestamp;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Fires once every firerate seconds; each bullet is removed after 3 s.
		if(timestamp <= Time.time)
		{
			Rigidbody clone = Instantiate(bullet, transform.position, transform.rotation);
			// The force is scaled by the frame time. At 60 fps, 800 × 0.0167 gives about 13.3,
			// applied once.
			clone.AddForce(transform.forward * BulletForce * Time.deltaTime);
			
			Destroy(clone.gameObject, 3);
			timestamp = Time.time + firerate;
		}
		
	}
}

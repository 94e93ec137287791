using UnityEngine;

/// <summary>
/// Rigidbody walker that mimics a CharacterController: gravity is applied by hand, and velocity is
/// overwritten every Update.
/// </summary>
public class PhysicsCharacter : MonoBehaviour {
	public bool grounded;
	float x;
	float y;
	/// <summary>
	/// Also caps airborne X and Z speed.
	/// </summary>
	float speed = 8;
	float jumpSpeed = 12;
	void Start() {
		// Assures that the player object is within a rigidbody.
		if(!GetComponent<Rigidbody>())
			gameObject.AddComponent<Rigidbody>();
		// Disallowing rigidbody to rotate. Also disabling gravity [Self Control]
		GetComponent<Rigidbody>().constraints =
			RigidbodyConstraints.FreezeRotationX |
				RigidbodyConstraints.FreezeRotationY |
				RigidbodyConstraints.FreezeRotationZ;
		GetComponent<Rigidbody>().useGravity = false;
		// Automatically grab the initial camera values.
		Vector3 rotation = Camera.main.transform.eulerAngles;
		x = rotation.y;
		y = rotation.x;
	}
	void Update() {
		Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), 0,
			Input.GetAxis("Vertical"));

		direction = transform.TransformDirection(direction);
		// Normalizes only above 1, so diagonal input (1,1), magnitude 1.41, is no faster. Partial
		// analog input keeps partial speed.
		if(direction.magnitude > 1)
			direction.Normalize();
		// Since the rigidbody has auto gravity disabled, must do the rest manually.
		float gravity = Physics.gravity.y * 3.0f;

		// Rigidbodies represent velocity as Vector3 property. Only the Y value will be used.
		Vector3 velocity = GetComponent<Rigidbody>().velocity;

		// Same start and end make the capsule a sphere of radius 0.45, centred 0.5 below the pivot
		// and swept 0.1 down. Ground counts to about 1.05 below the pivot.
		Vector3 sphereCenter = this.transform.position + Vector3.down * 0.5f;

		// The radius of the sphere must be closely of equal size as the player or else issues
		// may be encountered when attampting to recieve proper value representantions.
		float SphereRadius = 0.45f;
		// When jumping off rampes, sometimes the hit point will be at an increased height
		// due to the slope.
		grounded = false;
		RaycastHit hit;
		// A normal dot up above 0.5 means a slope under 60 degrees.
		if(Physics.CapsuleCast(sphereCenter, sphereCenter,
			SphereRadius, Vector3.down, out hit, 0.1f))
			if(Vector3.Dot(hit.normal, Vector3.up) > 0.5f)
				grounded = true;
		
		// With default gravity, -29.43 × 0.02 s gives about -0.59, a small downward push that
		// keeps contact.
		if(grounded) {
			// Calculate the CharacterController style velocity.
			velocity = direction * speed;
			// Set the downward velocity to the world gravity, jumps will then overwrite
			// this value in the next 'if' statement. Gravity is multiplied by deltaTime as
			// it is a rate to rate change - it must be tamed so that the values can be better
			// represented in game.
			velocity.y = gravity * Time.deltaTime;

			// If the jump input was triggered - change the velocity of the rigidbody to be
			// the jumpSpeed up - mimicking how a Jump would work on Characters.
			if(Input.GetButtonDown("Jump")) {
				velocity.y = jumpSpeed;
				grounded = false;
			}
		} else {
			// Calculate the CharacterController style velocity, limiting speed/velocity on X and Z
			// at the same speed as the client is being carried by.
			velocity.x = Mathf.Clamp(velocity.x + (direction.x * 0.01f * speed),
				-speed, speed);
			// The Y velocity, if the player happens to be in the air is
			// clamped between the jumpspeed and gravity.
			velocity.y = Mathf.Clamp(velocity.y + gravity * Time.deltaTime, gravity, jumpSpeed);

			// Full input adds only 0.08 per frame (0.01 × 8). The Y clamp caps falling at gravity
			// and rising at 12.
			velocity.z = Mathf.Clamp(velocity.z + (direction.z * 0.01f * speed),
				-speed, speed);
		}

		// To prevent the player from rotating on X, get the euler angles of the mesh only.
		// If this was not done then the player may rotate along X when jumping off uneven
		// terrain which is undesirable.
		Vector3 rotation = transform.eulerAngles;
		rotation.x = 0;
		transform.eulerAngles = rotation;
		// Set the velocity of the rigidbody.
		GetComponent<Rigidbody>().velocity = velocity;
	}
	// Update the look angles in LateUpdate - after Update stack.
	void LateUpdate() {
		// Changes to the x and y values are based on the mouse axis input.
		x += Input.GetAxis("Mouse X") * 5;
		y -= Input.GetAxis("Mouse Y") * 5;
		// Clamp the y axis so that the camera does not loop
		// after a 360 degree rotation.
		if(y > 180)
			y -= 360;
		if(y < -180)
			y += 360;
		// Wrapping first makes 350 read as -10, which passes the clamp. Unwrapped, it would clamp
		// to 60.
		y = Mathf.Clamp(y, -60, 60);
		transform.rotation = Quaternion.Euler(y, x, 0);
	}
}

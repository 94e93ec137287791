/*
 * Moves a collider onto a body part each LateUpdate. It uses layer 10 while the player's animator
 * is in Idle and layer 1 otherwise.
 */
using UnityEngine;

public class Colliders : MonoBehaviour {
	public Transform BodyPart;
	public Player thep;
	RagdollHelper rag;
	// Use this for initialization
	void Awake () {
		thep = GetComponentInParent<Player>();
		rag = GetComponentInParent<RagdollHelper>();
	}

	void LateUpdate() {
		if(thep.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
			gameObject.layer = 10;
		} else {
			gameObject.layer = 1;
		}
		transform.position = BodyPart.position;
		transform.rotation = BodyPart.rotation;
	}

	void OnCollisionEnter(Collision other) {
		// Hits at relative speed 7 or less are ignored. Faster hits flag both the RagdollHelper
		// and the Player.
		if(other.relativeVelocity.magnitude > 7) {
			rag.ragdolled = true;
			thep.IsRagdolled = true;
		}
	}
}

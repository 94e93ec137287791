// Stand-ins for two scripts from outside samples: RagdollHelper, which switches a character between
// animation and ragdoll, and the ThirdPersonOrbitCamBasic camera, which src/ only names.
using UnityEngine;

public class RagdollHelper : MonoBehaviour {
	bool state;

	public bool ragdolled {
		get { return state; }
		set {
			state = value;
			GetComponent<Animator>().enabled = !value;
			foreach (Rigidbody part in GetComponentsInChildren<Rigidbody>())
				if (part.gameObject != gameObject)
					part.isKinematic = !value;
		}
	}
}

public class ThirdPersonOrbitCamBasic : MonoBehaviour {
}

// Stand-in for the ragdoll template library (BzKovSoft.RagdollTemplate): its third-person controller,
// ragdoll and free-look camera, plain, with only the members that src/ sets.
using UnityEngine;

namespace BzKovSoft.RagdollTemplate.Scripts.Charachter {
	public class BzThirdPersonControl : MonoBehaviour {
	}

	public class BzThirdPersonRigid : MonoBehaviour {
	}

	public class BzRagdoll : MonoBehaviour {
		public bool Dive;
	}
}

namespace BzKovSoft.RagdollTemplate.Scripts.Tools {
	public class BzFreeLookCam : MonoBehaviour {
		public float _maxDistanse = 3, _minDistanse = .7f;
	}
}

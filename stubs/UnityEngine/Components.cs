// Stand-in for Unity's Camera and Animator (UnityEngine). The Animator's states and transitions are
// given by the example in place of an animator controller asset.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public static Camera main {
			get {
				return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
					.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public Ray ScreenPointToRay(Vector3 p) {
			Vector3 through = new Vector3((p.x - Screen.width / 2f) / Screen.height, (p.y - Screen.height / 2f) / Screen.height, 1);
			return new Ray(transform.position, transform.rotation * through);
		}
	}

	public struct AnimatorStateInfo {
		internal string state;

		public bool IsName(string name) { return name == state; }
	}

	public class Animator : Behaviour {
		public bool applyRootMotion;
		public string state;
		internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
		internal List<(string from, string parameter, bool value, string to)> transitions = new List<(string, string, bool, string)>();

		public void SetBool(string name, bool value) { bools[name] = value; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

		public void Play(string stateName) { state = stateName; }

		internal void Step() {
			if (!enabled)
				return;
			// At most one transition is taken a frame: the first listed whose bool matches, with
			// unset bools read as false. Unity's controller also weighs exit times and blends
			// states.
			var taken = transitions.FirstOrDefault(t => (t.from == null || t.from == state) && t.to != state
				&& bools.GetValueOrDefault(t.parameter) == t.value);
			state = taken.to ?? state;
		}
	}
}

// Stand-in for Unity's UI widgets (UnityEngine.UI) and scene loading (UnityEngine.SceneManagement).
// A scene is a builder that the example gives; loading one destroys every object and lays it again.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Slider : Behaviour {
		public float value;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		internal static List<Action> builders = new List<Action>();
		internal static int active, pending = -1;

		public static Scene GetActiveScene() { return new Scene { buildIndex = active }; }

		public static void LoadScene(int sceneBuildIndex) { pending = sceneBuildIndex; }

		internal static void Lay(int index) {
			Engine.Clear();
			active = index;
			pending = -1;
			builders[index]();
		}
	}
}

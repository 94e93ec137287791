// Stand-in for the Unity engine's player loop (UnityEngine): the frame that Unity runs, with its
// messages found by name, timed Destroys and scene loads. Plain: 60 frames a second, one physics step
// each, nothing renders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	internal static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object target, double due)> doomed = new List<(Object, double)>();
		internal static double now;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Reset() {
			Clear();
			now = 0;
			Time.timeScale = 1;
			PlayerPrefs.prefs.Clear();
			Input.Reset();
			Application.quit = false;
		}

		internal static void Clear() {
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			doomed.Clear();
			Physics.contacts.Clear();
		}

		internal static void Frame() {
			// The step is always timeScale/60 with exactly one FixedUpdate a frame. Unity measures
			// real frame time and runs FixedUpdate on its own fixed timestep.
			Time.deltaTime = Time.timeScale / 60f;
			now += Time.deltaTime;
			Input.BeginFrame();
			List<MonoBehaviour> fresh = Behaviours().Where(b => !b.awoken).ToList();
			fresh.ForEach(b => { b.awoken = true; Call(b, "Awake"); });
			foreach (MonoBehaviour b in Behaviours().Where(b => !b.started && b.enabled).ToList()) {
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
				Call(b, "FixedUpdate");
			Physics.Step();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
				Call(b, "Update");
			foreach (Animator animator in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Animator>()).ToList())
				animator?.Step();
			foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
				Call(b, "LateUpdate");
			EndFrame();
		}

		static void EndFrame() {
			foreach (var d in doomed.Where(d => d.due <= now).ToList()) {
				doomed.Remove(d);
				Remove(d.target);
			}
			Input.EndFrame();
			if (SceneManager.pending >= 0)
				SceneManager.Lay(SceneManager.pending);
		}

		static void Remove(Object target) {
			target.destroyed = true;
			if (target is Component c) {
				c.gameObject.components.Remove(c);
				return;
			}
			Transform t = ((GameObject)target).transform;
			t.parent = null;
			foreach (Transform part in t.Tree()) {
				part.gameObject.destroyed = true;
				objects.Remove(part.gameObject);
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		internal static void Send(GameObject target, string message, object argument) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
				Call(b, message, argument);
		}

		static void Call(MonoBehaviour b, string message, params object[] arguments) {
			if (b.destroyed || !b.gameObject.activeInHierarchy || (!b.enabled && arguments.Length == 0))
				return;
			(Type, string) key = (b.GetType(), message);
			if (!methods.TryGetValue(key, out MethodInfo method))
				methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try {
				method?.Invoke(b, arguments);
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
		}
	}

	public static class Time {
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public enum KeyCode { E, V, Escape, Space }

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> held = new HashSet<string>(), down = new HashSet<string>();
		static HashSet<string> next = new HashSet<string>(), taps = new HashSet<string>();
		public static Vector3 mousePosition, acceleration;

		public static float GetAxis(string name) { return axes.GetValueOrDefault(name); }
		public static bool GetButton(string name) { return held.Contains(name); }
		public static bool GetButtonDown(string name) { return down.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("Mouse" + button); }
		/// <summary>
		/// Holding Mouse0 counts as one touch here. In Unity, touchCount counts only real screen
		/// touches.
		/// </summary>
		public static int touchCount { get { return held.Contains("Mouse0") ? 1 : 0; } }

		public static Touch GetTouch(int index) {
			if (index >= touchCount)
				throw new ArgumentException("Index out of bounds.");
			return new Touch { position = mousePosition };
		}

		internal static void Press(string name, bool hold) {
			next.Add(name);
			held.Add(name);
			if (!hold)
				taps.Add(name);
		}

		internal static void BeginFrame() {
			down = next;
			next = new HashSet<string>();
		}

		internal static void EndFrame() {
			down.Clear();
			held.ExceptWith(taps);
			taps.Clear();
		}

		internal static void Reset() {
			axes.Clear();
			held.Clear();
			next.Clear();
			taps.Clear();
			mousePosition = acceleration = Vector3.zero;
		}
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed here, unlike Unity, which reports the actual window.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public static class PlayerPrefs {
		internal static SortedDictionary<string, int> prefs = new SortedDictionary<string, int>();

		public static int GetInt(string key) { return prefs.GetValueOrDefault(key); }
		public static void SetInt(string key, int value) { prefs[key] = value; }
	}

	public static class QualitySettings {
		static int level;

		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public static class Application {
		internal static bool quit;

		public static void Quit() { quit = true; }
	}

	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
	}

	public class WaitForSeconds {
		/// <summary>
		/// The seconds are ignored, whereas in Unity a coroutine yielding this pauses for that
		/// scaled time.
		/// </summary>
		public WaitForSeconds(float seconds) { }
	}
}

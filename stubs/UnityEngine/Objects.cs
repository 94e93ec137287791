// Stand-in for the Unity engine (UnityEngine): objects, components and transforms, plain, with only
// the members that src/ and the example use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			// Components are copied shallowly and children are not copied at all. Unity clones the
			// whole hierarchy.
			foreach (Component c in source.components.Skip(1))
				copy.Attach(c.Copy());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (original is GameObject)
				return (T)(object)copy;
			return (T)(object)copy.components[source.components.IndexOf((Component)(object)original)];
		}

		public static void Destroy(Object o, float t = 0) {
			if (o != null)
				Engine.doomed.Add((o, Engine.now + t));
		}
	}

	public sealed class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject(string name, params Type[] types) {
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { activeSelf = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type t) { return Attach((Component)Activator.CreateInstance(t)); }

		internal Component Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal Component Copy() {
			Component c = (Component)MemberwiseClone();
			if (c is MonoBehaviour m)
				m.awoken = m.started = false;
			return c;
		}

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
	}

	public class Transform : Component {
		Vector3 at;
		Transform up;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// Rotation here belongs to this transform alone: it does not turn or move children, and
		/// localPosition ignores it. Unity turns children with their parent.
		/// </summary>
		public Quaternion rotation = Quaternion.Euler(0, 0, 0);

		public Vector3 position {
			get { return at; }
			set { Move(value - at); }
		}

		void Move(Vector3 delta) {
			at += delta;
			foreach (Transform child in children)
				child.Move(delta);
		}

		public Transform parent {
			get { return up; }
			set {
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
			}
		}

		public Vector3 localPosition {
			get { return parent == null ? at : at - parent.at; }
			set { position = parent == null ? value : parent.at + value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Rotate(Vector3 eulers) { eulerAngles += eulers; }

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		internal IEnumerable<Transform> Tree() {
			return new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
		}
	}

	public class RectTransform : Transform {
	}
}

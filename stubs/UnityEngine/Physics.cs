// Stand-in for Unity's physics (UnityEngine): colliders are boxes aligned with the world axes, bodies
// move by their velocity and stop at static colliders, contacts send Unity's messages. Plain: no
// gravity, drag or bounce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		/// <summary>
		/// Boxes ignore the transform's rotation and scale. Unity colliders turn and scale with
		/// their object.
		/// </summary>
		public Vector3 size = Vector3.one, center;
		public bool isTrigger, enabled = true;

		internal Vector3 Min(float grow) { return transform.position + center - size / 2 - Vector3.one * grow; }
		internal Vector3 Max(float grow) { return transform.position + center + size / 2 + Vector3.one * grow; }

		internal bool Overlaps(Collider other) {
			Vector3 a = Min(0), b = Max(0), c = other.Min(0), d = other.Max(0);
			return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y && a.z < d.z && c.z < b.z;
		}

		internal Vector3 Velocity() { return GetComponentInParent<Rigidbody>()?.velocity ?? Vector3.zero; }
	}

	public class CapsuleCollider : Collider {
	}

	public class WheelCollider : Collider {
		public float radius = 0.5f;

		public float rpm {
			get {
				Rigidbody body = GetComponentInParent<Rigidbody>();
				// Rpm is derived from the body's forward speed rather than simulated wheel spin.
				// For example, 10 m/s at radius 0.5 gives 10 / π × 60 ≈ 191.
				return Vector3.Dot(body.velocity, body.transform.forward) / (2 * Mathf.PI * radius) * 60;
			}
		}
	}

	public enum ForceMode { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64 }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
			velocity += mode == ForceMode.Force ? force * Time.deltaTime / mass : force / mass;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider.GetComponentInParent<Rigidbody>(); } }
	}

	public class Collision {
		public Vector3 relativeVelocity;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity) {
			return Cast(ray.origin, ray.direction, 0, out hit, maxDistance);
		}

		public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hit, float maxDistance) {
			// Point2 is ignored: the cast starts at point1 against boxes grown by radius. Unity
			// sweeps the whole capsule.
			return Cast(point1, direction.normalized, radius, out hit, maxDistance);
		}

		static bool Cast(Vector3 origin, Vector3 direction, float grow, out RaycastHit hit, float maxDistance) {
			hit = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Collider box in Colliders().Where(c => !c.isTrigger)) {
				Vector3 min = box.Min(grow), max = box.Max(grow), normal = Vector3.zero;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3 && near <= far; i++) {
					if (direction[i] == 0) {
						if (origin[i] < min[i] || origin[i] > max[i])
							far = float.NegativeInfinity;
						continue;
					}
					float t1 = (min[i] - origin[i]) / direction[i], t2 = (max[i] - origin[i]) / direction[i];
					if (Math.Min(t1, t2) > near) {
						near = Math.Min(t1, t2);
						normal = Vector3.zero;
						normal[i] = -Math.Sign(direction[i]);
					}
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near >= 0 && near <= maxDistance && near < hit.distance)
					hit = new RaycastHit { point = origin + direction * near, normal = normal, distance = near, collider = box };
			}
			return hit.collider != null;
		}

		static List<Collider> Colliders() {
			return Engine.objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();
		}

		static Transform Top(Transform t) { return t.parent == null ? t : Top(t.parent); }

		internal static void Step() {
			List<Collider> colliders = Colliders();
			List<Collider> fixedOnes = colliders.Where(c => !c.isTrigger && c.GetComponentInParent<Rigidbody>() == null).ToList();
			foreach (Rigidbody body in Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>()).ToList())
				if (body != null && !body.isKinematic)
					Move(body, colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger).ToList(), fixedOnes);
			Touch(colliders);
		}

		static void Move(Rigidbody body, List<Collider> own, List<Collider> fixedOnes) {
			for (int i = 0; i < 3; i++) {
				Vector3 step = Vector3.zero;
				step[i] = body.velocity[i] * Time.deltaTime;
				if (step[i] == 0)
					continue;
				body.transform.position += step;
				if (own.Any(c => fixedOnes.Any(c.Overlaps))) {
					body.transform.position -= step;
					Vector3 v = body.velocity;
					v[i] = 0;
					body.velocity = v;
				}
			}
		}

		static void Touch(List<Collider> colliders) {
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<Transform> tops = colliders.Select(c => Top(c.transform)).ToList();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = 0; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (i == j || tops[i] == tops[j] || !a.Overlaps(b))
						continue;
					now.Add((a, b));
					// Triggers get OnTriggerStay from their first frame but never OnTriggerEnter,
					// and solid contacts never get OnCollisionExit. Unity sends both.
					if (a.isTrigger || b.isTrigger)
						Engine.Send(a.gameObject, "OnTriggerStay", b);
					else if (!contacts.Contains((a, b)))
						Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { relativeVelocity = a.Velocity() - b.Velocity() });
				}
			foreach ((Collider a, Collider b) in contacts.Where(p => !now.Contains(p)).ToList())
				if ((a.isTrigger || b.isTrigger) && !a.destroyed && a.gameObject.activeInHierarchy)
					Engine.Send(a.gameObject, "OnTriggerExit", b);
			contacts = now;
		}
	}
}

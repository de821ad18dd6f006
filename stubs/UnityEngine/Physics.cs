// Stand-in for the Unity engine's physics: colliders (axis-aligned boxes), rigidbodies, layer masks,
// raycasts, overlap queries, trigger and collision messages, and the camera's screen rays. Plain
// C#: each fixed step integrates the bodies, then checks every pair of boxes for overlap.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
		/// <summary>The world box of the collider, axis-aligned.</summary>
		public abstract Bounds bounds { get; }
		/// <summary>The Rigidbody on this object or the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r) return r;
				}
				return null;
			}
		}
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		// The transform's rotation is ignored for the size.
		public override Bounds bounds {
			get {
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 centerOfMass;
		public float maxAngularVelocity = 7f;
		Vector3 velocityValue, angularVelocityValue, force, torque;
		Vector3? movePosition;
		Quaternion? moveRotation;
		bool sleeping;

		public Vector3 velocity { get { return velocityValue; } set { velocityValue = value; sleeping = false; } }
		/// <summary>Radians per second, in world space.</summary>
		public Vector3 angularVelocity { get { return angularVelocityValue; } set { angularVelocityValue = value; sleeping = false; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void Sleep() { sleeping = true; velocityValue = angularVelocityValue = Vector3.zero; }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode) { Add(ref force, ref velocityValue, f, mode); }
		public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
		public void AddTorque(Vector3 t) { AddTorque(t, ForceMode.Force); }
		// The inertia is taken as the mass on every axis.
		public void AddTorque(Vector3 t, ForceMode mode) { Add(ref torque, ref angularVelocityValue, t, mode); }
		void Add(ref Vector3 accel, ref Vector3 vel, Vector3 v, ForceMode mode) {
			sleeping = false;
			switch (mode) {
				case ForceMode.Force: accel += v / mass; break;
				case ForceMode.Acceleration: accel += v; break;
				case ForceMode.Impulse: vel += v / mass; break;
				case ForceMode.VelocityChange: vel += v; break;
			}
		}

		/// <summary>Moves the body there at the next physics step.</summary>
		public void MovePosition(Vector3 p) { movePosition = p; }
		public void MoveRotation(Quaternion r) { moveRotation = r; }

		internal void Integrate(float dt) {
			if (movePosition.HasValue) transform.position = movePosition.Value;
			if (moveRotation.HasValue) transform.rotation = moveRotation.Value;
			movePosition = null; moveRotation = null;
			Vector3 a = force, alpha = torque;
			force = torque = Vector3.zero;
			if (isKinematic || sleeping) return;
			if (useGravity) a += Physics.gravity;
			velocityValue = (velocityValue + a * dt) * (1f / (1f + drag * dt));
			angularVelocityValue = Vector3.ClampMagnitude((angularVelocityValue + alpha * dt) * (1f / (1f + angularDrag * dt)), maxAngularVelocity);
			transform.position += velocityValue * dt;
			float angle = angularVelocityValue.magnitude * dt;
			if (angle > 0f) transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, angularVelocityValue) * transform.rotation;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float distance;
		public Transform transform { get { return collider ? collider.transform : null; } }
		public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
	}

	/// <summary>What a collision message tells one side about the other.</summary>
	public class Collision
	{
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
		/// <summary>The other's velocity minus the receiver's, at the step they touched.</summary>
		public Vector3 relativeVelocity { get; internal set; }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "MovableObject" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>The layer's number, or -1 for an unknown name.</summary>
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		class Contact { public Collider a, b; public bool trigger; }
		static List<Contact> contacts = new List<Contact>();

		static List<Collider> Colliders(int layerMask) {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
					list.AddRange(go.components.OfType<Collider>().Where(c => c.Live));
			return list;
		}

		/// <summary>The nearest collider box the ray enters within maxDistance; boxes holding the origin are skipped.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			return Cast(ray, out hitInfo, maxDistance, layerMask, true);
		}
		static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, bool triggers) {
			hitInfo = new RaycastHit();
			float best = maxDistance;
			foreach (Collider c in Colliders(layerMask)) {
				if (c.isTrigger && !triggers) continue;
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				Vector3 normal = Vector3.zero;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++) {
					float o = Get(ray.origin, i), d = Get(ray.direction, i), lo = Get(b.min, i), hi = Get(b.max, i);
					if (Mathf.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
					if (t1 > near) { near = t1; normal = Vector3.zero; Set(ref normal, i, d > 0f ? -1f : 1f); }
					far = Mathf.Min(far, t2);
					miss = near > far;
				}
				if (miss || near < 0f || near > best) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, distance = near, point = ray.GetPoint(near), normal = normal };
			}
			return hitInfo.collider != null;
		}

		/// <summary>The colliders whose box comes within radius of the position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) {
			return Colliders(layerMask).Where(c => {
				Bounds b = c.bounds;
				Vector3 lo = b.min, hi = b.max;
				Vector3 p = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
				return (p - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
		static void Set(ref Vector3 v, int i, float f) { if (i == 0) v.x = f; else if (i == 1) v.y = f; else v.z = f; }

		// One fixed step: move the bodies, push overlapping solid boxes apart, then send the messages.
		internal static void Step(float dt) {
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Rigidbody r in go.components.OfType<Rigidbody>().ToArray()) r.Integrate(dt);

			List<Collider> all = Colliders(-1);
			List<Contact> now = new List<Contact>();
			List<Action> messages = new List<Action>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((!ra && !rb) || ra == rb) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					bool dynA = ra && !ra.isKinematic, dynB = rb && !rb.isKinematic;
					if (!trigger && !dynA && !dynB) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					Contact old = contacts.FirstOrDefault(k => (ReferenceEquals(k.a, a) && ReferenceEquals(k.b, b)) || (ReferenceEquals(k.a, b) && ReferenceEquals(k.b, a)));
					if (old != null) contacts.Remove(old);
					now.Add(new Contact { a = a, b = b, trigger = trigger });
					string phase = old == null ? "Enter" : "Stay";
					if (trigger) { messages.Add(() => Send(a, "OnTrigger" + phase, b)); messages.Add(() => Send(b, "OnTrigger" + phase, a)); continue; }
					Vector3 va = ra ? ra.velocity : Vector3.zero, vb = rb ? rb.velocity : Vector3.zero;
					Separate(a, b, dynA ? ra : null, dynB ? rb : null);
					messages.Add(() => Send(a, "OnCollision" + phase, new Collision { collider = b, relativeVelocity = vb - va }));
					messages.Add(() => Send(b, "OnCollision" + phase, new Collision { collider = a, relativeVelocity = va - vb }));
				}
			// Pairs that stopped touching, or whose collider was disabled or destroyed.
			foreach (Contact k in contacts) {
				Collider a = k.a, b = k.b;
				if (k.trigger) { messages.Add(() => Send(a, "OnTriggerExit", b)); messages.Add(() => Send(b, "OnTriggerExit", a)); }
				else {
					messages.Add(() => Send(a, "OnCollisionExit", new Collision { collider = b }));
					messages.Add(() => Send(b, "OnCollisionExit", new Collision { collider = a }));
				}
			}
			contacts = now;
			foreach (Action m in messages) m();
			// A playing particle system's particles fly along its forward at startSpeed for startLifetime
			// and hit the first solid collider on the way.
			foreach (ParticleSystem p in Engine.FindAll<ParticleSystem>())
				if (p.isPlaying && Cast(new Ray(p.transform.position, p.transform.forward), out RaycastHit hit, p.startSpeed * p.startLifetime, -1, false)) {
					try { p.Hit(hit.collider, hit.point, p.transform.forward * p.startSpeed); }
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
		}

		// Pushes the moving bodies out along the axis of least overlap and stops them moving into each other.
		static void Separate(Collider a, Collider b, Rigidbody ra, Rigidbody rb) {
			Bounds ba = a.bounds, bb = b.bounds;
			int axis = 0;
			float depth = float.PositiveInfinity, sign = 1f;
			for (int i = 0; i < 3; i++) {
				float up = Get(bb.max, i) - Get(ba.min, i), down = Get(ba.max, i) - Get(bb.min, i);
				if (up < depth) { depth = up; axis = i; sign = 1f; }
				if (down < depth) { depth = down; axis = i; sign = -1f; }
			}
			Vector3 n = Vector3.zero;
			Set(ref n, axis, sign);
			float share = ra && rb ? 0.5f : 1f;
			if (ra) {
				ra.transform.position += n * (depth * share);
				float into = Vector3.Dot(ra.velocity, n);
				if (into < 0f) ra.velocity -= n * into;
			}
			if (rb) {
				rb.transform.position -= n * (depth * share);
				float into = Vector3.Dot(rb.velocity, -n);
				if (into < 0f) rb.velocity += n * into;
			}
		}

		// To the collider's object, and to its body's object when that is another one.
		static void Send(Collider c, string message, object arg) {
			try {
				if (!c.gameObject.destroyed) c.gameObject.Deliver(message, arg);
				Rigidbody r = c.attachedRigidbody;
				if (r && r.gameObject != c.gameObject) r.gameObject.Deliver(message, arg);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects.ToArray())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
						foreach (Camera c in go.components.OfType<Camera>())
							if (c.enabled && !c.destroyed) return c;
				return null;
			}
		}

		/// <summary>The ray through a screen point (pixels, origin bottom left), starting on the near plane.</summary>
		public Ray ScreenPointToRay(Vector3 position) {
			float aspect = (float)Screen.width / Screen.height;
			float x = 2f * position.x / Screen.width - 1f, y = 2f * position.y / Screen.height - 1f;
			if (orthographic) {
				Vector3 p = new Vector3(x * orthographicSize * aspect, y * orthographicSize, nearClipPlane);
				return new Ray(transform.position + transform.rotation * p, transform.forward);
			}
			float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 d = transform.rotation * new Vector3(x * h * aspect, y * h, 1f);
			return new Ray(transform.position + d * nearClipPlane, d);
		}
	}
}

// Engine stand-in: Unity's Physics (raycasts against the scene's enabled box and sphere colliders, by layer mask),
// the colliders, and Rigidbody moved each physics step (forces, gravity, stops at the first collider in its way).
using System;

namespace UnityEngine
{
	public class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static float minPenetrationForPenalty = 0.01f;
		internal static bool[,] ignored = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2) { ignored[layer1, layer2] = ignored[layer2, layer1] = true; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, c => (layerMask & 1 << c.gameObject.layer) != 0, out hitInfo);
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask); }

		// The nearest collider that takes the ray within distance; colliders holding the origin don't count.
		internal static bool Cast(Vector3 origin, Vector3 direction, float distance, Predicate<Collider> which, out RaycastHit hitInfo)
		{
			hitInfo = default(RaycastHit);
			Vector3 d = direction.normalized;
			if (d == Vector3.zero) return false;
			float best = distance;
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					Collider col = c as Collider;
					float t;
					Vector3 n;
					if ((object)col == null || !col.enabled || col.destroyed || !which(col) || !col.Hit(origin, d, out t, out n) || t > best) continue;
					best = t;
					hitInfo = new RaycastHit { collider = col, distance = t, point = origin + d * t, normal = n };
				}
			}
			return (object)hitInfo.collider != null;
		}

		// One physics step for every moving Rigidbody (run by the host after FixedUpdate).
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if ((object)body != null) body.Move(dt);
			}
		}
		internal static void Reset() { ignored = new bool[32, 32]; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		// Ray (unit direction d) against this collider: distance and world normal of the entry point.
		internal virtual bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n) { t = 0f; n = Vector3.zero; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			Transform tr = transform;
			Vector3 lo = tr.InverseTransformPoint(o) - center, ld = tr.InverseTransformPoint(o + d) - center - lo;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float h = Math.Abs(size[i]) * 0.5f;
				if (Math.Abs(ld[i]) < 1e-9f) { if (Math.Abs(lo[i]) > h) { t = 0f; n = Vector3.zero; return false; } continue; }
				float t1 = (-h - lo[i]) / ld[i], t2 = (h - lo[i]) / ld[i];
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				if (t1 > near) { near = t1; axis = i; }
				far = Math.Min(far, t2);
			}
			t = near;
			Vector3 ln = Vector3.zero;
			ln[axis] = ld[axis] > 0f ? -1f : 1f;
			n = tr.TransformDirection(ln).normalized;
			return near <= far && near >= 0f;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override bool Hit(Vector3 o, Vector3 d, out float t, out Vector3 n)
		{
			Vector3 s = transform.lossyScale, c = transform.position, m = o - c;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			float b = Vector3.Dot(m, d), q = m.sqrMagnitude - r * r, disc = b * b - q;
			t = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
			n = (o + d * t - c).normalized;
			return q > 0f && disc >= 0f && t >= 0f;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool freezeRotation;
		public float mass = 1f;
		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		// An impulse changes the momentum, a force acts over one physics step.
		public void AddForce(Vector3 force, ForceMode mode) { velocity += (mode == ForceMode.Impulse ? force : force * Time.fixedDeltaTime) / mass; }
		public void AddForceAtPosition(Vector3 force, Vector3 position) { AddForce(force, ForceMode.Force); }

		// Falls and flies on its velocity; at the first collider of another object on its path it stops there,
		// and both objects get OnCollisionEnter (layers set apart by IgnoreLayerCollision pass through each other).
		internal void Move(float dt)
		{
			velocity += Physics.gravity * dt;
			Vector3 step = velocity * dt, from = transform.position;
			if (step == Vector3.zero) return;
			Transform root = transform;
			int layer = gameObject.layer;
			RaycastHit hit;
			if (Physics.Cast(from, step, step.magnitude, c => !Physics.ignored[layer, c.gameObject.layer] && !Within(c.transform, root), out hit))
			{
				transform.position = hit.point + hit.normal * 0.001f;
				velocity = Vector3.zero;
				gameObject.SendMessage("OnCollisionEnter", new Collision { collider = hit.collider }, SendMessageOptions.DontRequireReceiver);
				if (hit.collider) hit.collider.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = GetComponent<Collider>() }, SendMessageOptions.DontRequireReceiver);
			}
			else transform.position = from + step;
		}
		static bool Within(Transform t, Transform root) { for (; (object)t != null; t = t.m_Parent) if (t == root) return true; return false; }
	}

	// What OnCollisionEnter receives: the other object's collider.
	public class Collision
	{
		public Collider collider;
	}

	// No CharacterController here, so nothing sends OnControllerColliderHit; the type is for the handlers' signatures.
	public class ControllerColliderHit { }
}

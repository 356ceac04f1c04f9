// A plain stand-in for the Unity engine: a small physics step. Rigidbodies integrate their forces once a
// fixed step; colliders touch as axis-aligned world boxes (rays meet their turned boxes); triggers and
// collisions are found by overlap (a collision needs a body that is not kinematic, as in Unity), and a static
// collider pushes a body out of it; joints and constant forces are plain values whose force is applied.
// It is not a physics engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public float mass = 1f, drag, angularDrag = 0.05f;
		public Vector3 velocity, angularVelocity;
		public bool isKinematic, useGravity = true;
		public RigidbodyInterpolation interpolation;
		internal Vector3 force, torque;
		internal Vector3? movePosition;
		internal Quaternion? moveRotation;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		static Vector3 Scaled(Vector3 f, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Acceleration: return f * mass;
				case ForceMode.Impulse: return f / Time.fixedDeltaTime;
				case ForceMode.VelocityChange: return f * mass / Time.fixedDeltaTime;
				default: return f;
			}
		}
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode) { force += Scaled(f, mode, mass); }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
		public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
		public void AddForceAtPosition(Vector3 f, Vector3 pos) { AddForceAtPosition(f, pos, ForceMode.Force); }
		public void AddForceAtPosition(Vector3 f, Vector3 pos, ForceMode mode)
		{
			Vector3 scaled = Scaled(f, mode, mass);
			force += scaled;
			torque += Vector3.Cross(pos - transform.position, scaled);
		}
		public void AddTorque(Vector3 t) { torque += t; }
		public void AddTorque(Vector3 t, ForceMode mode) { torque += Scaled(t, mode, mass); }
		public void MovePosition(Vector3 p) { movePosition = p; }
		public void MoveRotation(Quaternion r) { moveRotation = r; }

		/// <summary>A plain box inertia: the world bounds of the body's colliders, or a unit box.</summary>
		float Inertia()
		{
			Vector3 size = Vector3.one;
			foreach (Collider c in Physics.colliders) if (c.attachedRigidbody == this && !c.isTrigger) { size = c.bounds.size; break; }
			return Mathf.Max(mass * (size.x * size.x + size.y * size.y + size.z * size.z) / 12f, 1e-4f);
		}

		internal void Integrate(float dt)
		{
			foreach (Component c in gameObject.components.ToArray())
			{
				ConstantForce cf = c as ConstantForce;
				if (cf != null) { force += cf.force; force += transform.TransformDirection(cf.relativeForce); torque += cf.torque; }
				SpringJoint sj = c as SpringJoint;
				if (sj != null) sj.Apply(this);
			}
			if (isKinematic)
			{
				if (movePosition.HasValue) transform.position = movePosition.Value;
				if (moveRotation.HasValue) transform.rotation = moveRotation.Value;
			}
			else
			{
				if (useGravity) force += Physics.gravity * mass;
				velocity += force / mass * dt;
				velocity *= Mathf.Clamp01(1f - drag * dt);
				angularVelocity += torque / Inertia() * dt;
				angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
				if (movePosition.HasValue) transform.position = movePosition.Value;
				else transform.position += velocity * dt;
				if (moveRotation.HasValue) transform.rotation = moveRotation.Value;
				else if (angularVelocity.sqrMagnitude > 0f)
					transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			force = torque = Vector3.zero;
			movePosition = null; moveRotation = null;
		}
	}

	public class ConstantForce : Behaviour
	{
		public Vector3 force, relativeForce, torque;
	}

	public class SpringJoint : Component
	{
		public float spring = 2f, damper = 0.2f;
		public Vector3 anchor;
		public Rigidbody connectedBody;
		Vector3? fixedPoint;
		internal void Apply(Rigidbody body)
		{
			Vector3 a = transform.TransformPoint(anchor);
			if (!fixedPoint.HasValue) fixedPoint = a;
			Vector3 goal = connectedBody != null ? connectedBody.position : fixedPoint.Value;
			// Only the joint's own body is pulled, toward the connected body's position or the
			// first anchor point, with no rest distance; Unity's joint also pulls the connected
			// body back.
			body.AddForceAtPosition((goal - a) * spring - body.velocity * damper, a);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point, normal;
		public Collider thisCollider, otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
		public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
	}

	public class Collider : Component
	{
		public bool isTrigger;
		private bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Collider() { Physics.colliders.Add(this); }
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}
		protected virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		/// <summary>The world axis-aligned box around the collider's local box.</summary>
		public virtual Bounds bounds { get { return transform.TransformBounds(LocalBounds); } }
		/// <summary>Enabled, and its object and every parent active and not destroyed.</summary>
		internal bool Live
		{
			get
			{
				if (destroyed || !isEnabled) return false;
				for (Transform t = transform; t != null; t = t.parent) if (!t.gameObject.isActive || t.gameObject.destroyed) return false;
				return true;
			}
		}
		internal virtual bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float d;
			// Like Unity, the ray meets the collider's own turned and scaled box, and one that starts inside it does not hit it.
			Ray local = new Ray(transform.worldToLocalMatrix.MultiplyPoint3x4(ray.origin), transform.worldToLocalMatrix.MultiplyVector(ray.direction));
			Bounds b = LocalBounds;
			if (b.Contains(local.origin) || !b.IntersectRay(local, out d)) return false;
			hit.point = transform.localToWorldMatrix.MultiplyPoint3x4(local.GetPoint(d));
			hit.distance = Vector3.Distance(ray.origin, hit.point);
			if (hit.distance > maxDistance) return false;
			// The normal is always the reversed ray direction; Unity gives the surface normal at
			// the hit point.
			hit.collider = this; hit.normal = -ray.direction;
			return true;
		}
		internal virtual bool Overlaps(Collider other) { return bounds.Intersects(other.bounds); }
		internal override void DestroyNow() { Physics.colliders.Remove(this); base.DestroyNow(); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		protected override Bounds LocalBounds { get { return new Bounds(center, size); } }
	}
	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		/// <summary>
		/// The sphere is kept as the cube around it, so overlaps and rays treat it as a cube,
		/// unlike Unity's true sphere; capsules and mesh colliders below are boxes in the same way.
		/// </summary>
		protected override Bounds LocalBounds { get { return new Bounds(center, Vector3.one * radius * 2f); } }
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		protected override Bounds LocalBounds
		{
			get { Vector3 s = Vector3.one * radius * 2f; if (direction == 0) s.x = height; else if (direction == 1) s.y = height; else s.z = height; return new Bounds(center, s); }
		}
	}
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		protected override Bounds LocalBounds { get { Mesh m = sharedMesh ?? (GetComponent<MeshFilter>() != null ? GetComponent<MeshFilter>().sharedMesh : null); return m != null ? m.bounds : base.LocalBounds; } }
	}
	/// <summary>The terrain's collider: the ground below its height field.</summary>
	public class TerrainCollider : Collider
	{
		Terrain Ground { get { return GetComponent<Terrain>(); } }
		public override Bounds bounds
		{
			get { Vector3 s = Ground.terrainData.size; return new Bounds(transform.position + s * 0.5f, s); }
		}
		internal override bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			// The ray is sampled once per world unit up to 10000 units, so the reported point can
			// lie up to one unit past the surface. The normal is always straight up, while Unity's
			// follows the slope.
			float step = 1f, limit = Mathf.Min(maxDistance, 10000f);
			Terrain ground = Ground;
			Bounds b = bounds;
			Vector3 lo = b.min, hi = b.max;
			float baseY = transform.position.y;
			for (float d = 0f; d <= limit; d += step)
			{
				Vector3 p = ray.GetPoint(d);
				if (p.x < lo.x || p.z < lo.z || p.x > hi.x || p.z > hi.z) continue;
				if (p.y <= ground.SampleHeight(p) + baseY)
				{
					hit.distance = d; hit.point = p; hit.collider = this; hit.normal = Vector3.up;
					return true;
				}
			}
			return false;
		}
		internal override bool Overlaps(Collider other)
		{
			Bounds o = other.bounds;
			return bounds.Intersects(o) && o.min.y <= Ground.SampleHeight(o.center) + transform.position.y;
		}
	}

	public class TerrainData
	{
		public Vector3 size = new Vector3(3200f, 100f, 3200f);
		/// <summary>Heights in world units above the terrain's base, over a square grid covering size.x by size.z.</summary>
		public float[,] heights = new float[2, 2];
	}

	public class Terrain : Behaviour
	{
		public static Terrain activeTerrain;
		public TerrainData terrainData = new TerrainData();
		public Terrain() { activeTerrain = this; }
		/// <summary>The height of the ground under a world point, bilinear over the height grid, relative to the terrain.</summary>
		public float SampleHeight(Vector3 worldPosition)
		{
			float[,] h = terrainData.heights;
			int n = h.GetLength(0) - 1, m = h.GetLength(1) - 1;
			float u = Mathf.Clamp01((worldPosition.x - transform.position.x) / terrainData.size.x) * n;
			float v = Mathf.Clamp01((worldPosition.z - transform.position.z) / terrainData.size.z) * m;
			int i = Mathf.Min((int)u, n - 1), j = Mathf.Min((int)v, m - 1);
			float fu = u - i, fv = v - j;
			return Mathf.Lerp(Mathf.Lerp(h[i, j], h[i + 1, j], fu), Mathf.Lerp(h[i, j + 1], h[i + 1, j + 1], fu), fv);
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal static readonly List<Collider> colliders = new List<Collider>();
		static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { colliders.RemoveAll(c => c.destroyed || c.gameObject == null || c.gameObject.destroyed); ignored.Clear(); touching.Clear(); gravity = new Vector3(0f, -9.81f, 0f); }

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore)
		{
			var p = new KeyValuePair<Collider, Collider>(a, b);
			var q = new KeyValuePair<Collider, Collider>(b, a);
			if (ignore) { ignored.Add(p); ignored.Add(q); } else { ignored.Remove(p); ignored.Remove(q); }
		}

		internal static void Step(float dt)
		{
			foreach (GameObject g in GameObject.all.ToArray())
				if (g.isActive && !g.destroyed)
					foreach (Rigidbody r in g.GetComponents(typeof(Rigidbody))) r.Integrate(dt);
			Contacts();
		}

		/// <summary>Trigger enter/exit for the overlapping pairs where one side has a rigidbody, collision enter/stay where
		/// one side has a rigidbody that is not kinematic.</summary>
		static void Contacts()
		{
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<Collider> live = colliders.FindAll(c => c.Live);
			for (int i = 0; i < live.Count; i++)
				for (int j = i + 1; j < live.Count; j++)
				{
					Collider a = live[i], b = live[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (ignored.Contains(new KeyValuePair<Collider, Collider>(a, b))) continue;
					if (!(b is TerrainCollider ? b.Overlaps(a) : a.Overlaps(b))) continue;
					if (!a.isTrigger && !b.isTrigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					var pair = new KeyValuePair<Collider, Collider>(a, b);
					now.Add(pair);
					bool first = !touching.Contains(pair);
					if (a.isTrigger || b.isTrigger)
					{
						// Trigger pairs get only Enter here and Exit below; Unity also sends
						// OnTriggerStay on each step they stay inside each other.
						if (first) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
					}
					else
					{
						string msg = first ? "OnCollisionEnter" : "OnCollisionStay";
						Vector3 va = ra != null ? ra.velocity : Vector3.zero, vb = rb != null ? rb.velocity : Vector3.zero;
						Vector3 point = ClosestPoint(b.bounds, a.bounds.center);
						Send(a, msg, new Collision { collider = b, relativeVelocity = vb - va, contacts = new[] { new ContactPoint { point = point, normal = (a.bounds.center - point).normalized, thisCollider = a, otherCollider = b } } });
						Send(b, msg, new Collision { collider = a, relativeVelocity = va - vb, contacts = new[] { new ContactPoint { point = point, normal = (b.bounds.center - point).normalized, thisCollider = b, otherCollider = a } } });
						// Only a body touching a collider with no rigidbody is pushed out, so two
						// moving bodies pass through each other, whereas Unity keeps them apart.
						if (ra == null || rb == null) PushOut(ra ?? rb, ra != null ? a : b, ra != null ? b : a);
					}
				}
			// Only trigger pairs are checked for leaving, so OnCollisionExit is never sent, unlike
			// Unity.
			foreach (var pair in touching)
				if (!now.Contains(pair) && (pair.Key.isTrigger || pair.Value.isTrigger))
				{
					if (pair.Key.Live && pair.Value.Live) { Send(pair.Key, "OnTriggerExit", pair.Value); Send(pair.Value, "OnTriggerExit", pair.Key); }
				}
			touching = now;
		}
		/// <summary>The engine's part of a contact with a static collider: a body that is not kinematic is pushed out
		/// of it and loses its velocity toward it. Out of a box is along the axis the body is least deep in; out of the
		/// ground is back the way the ground falls (a keel on a shelving shore), or up where it is flat.</summary>
		static void PushOut(Rigidbody body, Collider mine, Collider wall)
		{
			if (body.isKinematic) return;
			Bounds m = mine.bounds;
			Vector3 normal;
			float depth;
			TerrainCollider ground = wall as TerrainCollider;
			if (ground != null)
			{
				Terrain t = ground.GetComponent<Terrain>();
				Vector3 c = m.center;
				depth = t.SampleHeight(c) + ground.transform.position.y - m.min.y;
				Vector3 fall = new Vector3(t.SampleHeight(c - Vector3.right) - t.SampleHeight(c + Vector3.right), 0f, t.SampleHeight(c - Vector3.forward) - t.SampleHeight(c + Vector3.forward)) * 0.5f;
				bool sloped = fall.magnitude > 0.05f;
				normal = sloped ? fall.normalized : Vector3.up;
				if (sloped) depth /= fall.magnitude;
			}
			else
			{
				Bounds w = wall.bounds;
				Vector3 fromBelow = m.max - w.min, fromAbove = w.max - m.min;
				float[] down = { fromBelow.x, fromBelow.y, fromBelow.z }, up = { fromAbove.x, fromAbove.y, fromAbove.z }, n = new float[3];
				int axis = 0;
				for (int i = 1; i < 3; i++) if (Mathf.Min(down[i], up[i]) < Mathf.Min(down[axis], up[axis])) axis = i;
				n[axis] = down[axis] < up[axis] ? -1f : 1f;
				normal = new Vector3(n[0], n[1], n[2]);
				depth = Mathf.Min(down[axis], up[axis]);
			}
			body.transform.position += normal * Mathf.Max(depth, 0f);
			float toward = Vector3.Dot(body.velocity, normal);
			if (toward < 0f) body.velocity -= normal * toward;
		}
		static Vector3 ClosestPoint(Bounds b, Vector3 p)
		{
			return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
		}
		static void Send(Collider c, string message, object arg)
		{
			c.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if (r != null && r.gameObject != c.gameObject && !c.gameObject.destroyed) r.gameObject.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, Mathf.Infinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in colliders.ToArray())
			{
				RaycastHit h;
				if (c.Live && c.Raycast(ray, out h, maxDistance) && (!found || h.distance < hit.distance)) { hit = h; found = true; }
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(new Ray(origin, direction), out hit, maxDistance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit hit; return Raycast(new Ray(origin, direction), out hit, maxDistance); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			Bounds s = new Bounds(position, Vector3.one * radius * 2f);
			// Each collider's box is tested against the cube around the sphere, so a collider near
			// a corner of that cube counts as inside; Unity tests the true sphere.
			return colliders.FindAll(c => c.Live && c.bounds.Intersects(s)).ToArray();
		}
	}
}

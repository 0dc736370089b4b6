// Stand-in for the engine's physics, plainly: box and sphere colliders for raycasts and overlaps,
// Rigidbody velocity and gravity, a CharacterController on the y = 0 ground, and a NavMeshAgent
// that walks straight to its destination. Triggers and collisions are delivered by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1, Acceleration = 5 }
	public enum CollisionFlags { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		internal virtual float Radius => 0.5f;
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy;

		// Distance along a unit ray to this collider, or null when it misses.
		internal virtual float? Hit(Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			Vector3 c = transform.position, oc = origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, dir), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			normal = Vector3.zero;
			if (disc < 0) return null;
			float t = -b - (float)Math.Sqrt(disc);
			// A ray starting inside the sphere hits at distance 0 here, and a box does the same
			// because tMin starts at 0. Unity's raycasts do not detect a collider that contains
			// the ray's origin.
			if (t < 0) t = q <= 0 ? 0 : -1;
			if (t < 0) return null;
			normal = (origin + dir * t - c).normalized;
			return t;
		}
		internal virtual bool Overlaps(Vector3 point, float radius) => Vector3.Distance(point, transform.position) <= radius + WorldRadius;
	}

	public class BoxCollider : Collider
	{
		internal Vector3 center = Vector3.zero, size = Vector3.one;

		internal override float? Hit(Vector3 origin, Vector3 dir, out Vector3 normal)
		{
			// Slab test in the box's own space; the distance stays a world distance because the
			// direction is mapped with the same scale.
			Vector3 o = transform.InverseTransformPoint(origin) - center;
			Vector3 d = transform.InverseTransformPoint(origin + dir) - center - o;
			Vector3 half = size * 0.5f;
			float tMin = 0f, tMax = float.MaxValue;
			int axis = -1;
			float[] oa = { o.x, o.y, o.z }, da = { d.x, d.y, d.z }, ha = { half.x, half.y, half.z };
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(da[i]) < 1e-9f) { if (Math.Abs(oa[i]) > ha[i]) return null; continue; }
				float t1 = (-ha[i] - oa[i]) / da[i], t2 = (ha[i] - oa[i]) / da[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > tMin) { tMin = t1; axis = i; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return null;
			}
			if (axis >= 0)
			{
				var n = new float[3];
				n[axis] = da[axis] > 0 ? -1 : 1;
				normal = transform.TransformDirection(new Vector3(n[0], n[1], n[2]));
			}
			return tMin;
		}
		internal override bool Overlaps(Vector3 point, float radius)
		{
			Vector3 p = transform.InverseTransformPoint(point) - center, half = size * 0.5f;
			Vector3 nearest = new Vector3(Mathf.Clamp(p.x, -half.x, half.x), Mathf.Clamp(p.y, -half.y, half.y), Mathf.Clamp(p.z, -half.z, half.z));
			return Vector3.Distance(transform.TransformPoint(nearest + center), point) <= radius;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
		internal override float Radius => radius;
	}
	/// <summary>
	/// Mesh and capsule colliders are tested as spheres of radius 0.5 times the largest scale axis,
	/// not by their real shapes as in Unity.
	/// </summary>
	public class MeshCollider : Collider { }
	public class CapsuleCollider : Collider { }

	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; }
		// The ground is the plane y = 0: a move that would cross it ends on it.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			isGrounded = from.y >= 0f && to.y <= 0f;
			if (isGrounded) to.y = 0f;
			transform.position = to;
			// This always returns no flags, since the enum has no members. Unity reports Below
			// when the move ends grounded.
			return default(CollisionFlags);
		}
	}

	public class Collision
	{
		/// <summary>Host side: the collision the host delivers with OnCollisionEnter.</summary>
		public Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
		public GameObject gameObject => collider.gameObject;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		/// <summary>
		/// With no mass here, this acts as Unity's default ForceMode.Force on a body of mass 1,
		/// where Unity divides by the real mass.
		/// </summary>
		public void AddForce(Vector3 force) => AddForce(force, ForceMode.Acceleration);
		public void AddForce(Vector3 force, ForceMode mode) => velocity = velocity + (mode == ForceMode.Impulse ? force : force * Time.deltaTime);
		internal override void EngineStep(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity = velocity + Vector3.down * (9.81f * dt);
			Vector3 from = transform.position, to = from + velocity * dt;
			// A falling body comes to rest on the ground plane y = 0.
			if (useGravity && from.y >= 0f && to.y <= 0f) { to.y = 0f; velocity = Vector3.zero; }
			transform.position = to;
		}
	}

	public struct Ray
	{
		internal Vector3 origin, direction;
		internal Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		internal Collider hit;
		public Collider collider => hit;
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public struct LayerMask
	{
		internal int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };
	}

	public static class Physics
	{
		internal static IEnumerable<Collider> All() =>
			Scene.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live);

		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layers)
		{
			Vector3 dir = direction.normalized;
			hitInfo = default(RaycastHit);
			float best = maxDistance;
			foreach (Collider c in All())
			{
				if ((layers & (1 << c.gameObject.layer)) == 0) continue;
				float? t = c.Hit(origin, dir, out Vector3 normal);
				if (t.HasValue && t.Value <= best)
				{
					best = t.Value;
					hitInfo = new RaycastHit { hit = c, point = origin + dir * t.Value, normal = normal };
				}
			}
			return hitInfo.hit != null;
		}
		/// <summary>
		/// The mask here is every layer, unlike Unity's default, which skips the Ignore Raycast
		/// layer.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Cast(origin, direction, out hitInfo, float.MaxValue, ~0);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Cast(origin, direction, out hitInfo, maxDistance, ~0);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Cast(ray.origin, ray.direction, out hitInfo, float.MaxValue, ~0);
		public static Collider[] OverlapSphere(Vector3 position, float radius) => All().Where(c => c.Overlaps(position, radius)).ToArray();
		public static void IgnoreCollision(Collider collider1, Collider collider2) { }
		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore) { }
	}

	public sealed class NavMeshAgent : Behaviour
	{
		Vector3 _destination;
		bool stopped;
		public Vector3 destination { get { return _destination; } set { SetDestination(value); } }
		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		/// <summary>
		/// acceleration and angularSpeed are stored but never read, so the agent moves at full
		/// speed and turns at once, unlike Unity's agent.
		/// </summary>
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public Vector3 velocity { get; set; }
		public bool hasPath { get; private set; }
		public bool pathPending => false;
		public float remainingDistance => hasPath ? Vector3.Distance(transform.position, _destination) : 0f;
		public int areaMask { get; set; } = -1;
		public bool SetDestination(Vector3 target)
		{
			// As in the engine, only an active, enabled agent takes a destination.
			if (!enabled || !gameObject.activeInHierarchy) { Debug.Log("SetDestination can only be called on an active agent"); return false; }
			_destination = target;
			hasPath = Vector3.Distance(transform.position, target) > Math.Max(stoppingDistance, 0.01f);
			return true;
		}
		public void Stop() { stopped = true; velocity = Vector3.zero; }
		public void Resume() => stopped = false;

		internal override void EngineStep(float dt)
		{
			if (!enabled || stopped || !hasPath) return;
			Vector3 to = _destination - transform.position;
			float left = to.magnitude - stoppingDistance, move = speed * dt;
			Vector3 dir = to.normalized;
			// It turns as it moves: an agent at speed 0 keeps the facing its scripts give it.
			if (move > 0f && new Vector3(dir.x, 0, dir.z).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z));
			if (move >= left)
			{
				transform.position = transform.position + dir * Math.Max(left, 0f);
				hasPath = false;
				velocity = Vector3.zero;
			}
			else
			{
				transform.position = transform.position + dir * move;
				velocity = dir * speed;
			}
		}
	}
	public sealed class NavMeshPath { }
	public struct NavMeshHit { public Vector3 position { get; set; } }
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// This always succeeds and drops the point to y = 0, ignoring maxDistance and
			// areaMask. Unity returns false when no NavMesh lies within maxDistance.
			hit = new NavMeshHit { position = new Vector3(sourcePosition.x, 0f, sourcePosition.z) };
			return true;
		}
	}
}

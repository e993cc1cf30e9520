// Stand-in for Unity's engine (colliders, Rigidbody, Physics): the plainest contact model, not
// Unity's solver. Each frame after FixedUpdate (Physics.Simulate): a non-kinematic Rigidbody falls
// with Physics.gravity and moves by its velocity, and comes to rest on top of a solid (non-trigger)
// collider it falls onto; overlaps of a trigger with another collider, one of them under a
// Rigidbody, call OnTriggerEnter / OnTriggerStay / OnTriggerExit on both objects' scripts. For
// contacts, colliders are boxes around their bounds (a sphere or capsule too); rotation is ignored.
// A ray cast is a query answered from the box colliders' places.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		/// <summary>The world-space box the collider takes.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>The Rigidbody on the object or the nearest parent, as in Unity.</summary>
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

		protected Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 s = Vector3.Scale(transform.lossyScale, size);
			return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return Box(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		public override Bounds bounds { get { return Box(center, Vector3.one * radius * 2); } }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;

		public override Bounds bounds { get { return Box(center, new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2)); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;

		public void AddForce(Vector3 force)
		{
			velocity += force / mass * Time.fixedDeltaTime;
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
				&& min.z <= other.max.z && max.z >= other.min.z;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>
		/// A query, not a simulation: the ray hits the enabled box colliders of active objects (on a
		/// layer of the mask) that it passes through or starts in, each box aligned with the axes
		/// (center and size scaled by the object's lossyScale, around its position); the nearest hit
		/// within maxDistance is returned. Other collider shapes are not hit.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!box.enabled || (layerMask & 1 << box.gameObject.layer) == 0)
					continue;
				Vector3 scale = box.transform.lossyScale;
				Vector3 center = box.transform.position + Vector3.Scale(box.center, scale);
				Vector3 size = Vector3.Scale(box.size, scale);
				float near = 0f, far = maxDistance;
				for (int axis = 0; axis < 3 && near <= far; axis++)
				{
					float min = center[axis] - Mathf.Abs(size[axis]) * 0.5f, max = center[axis] + Mathf.Abs(size[axis]) * 0.5f;
					float origin = ray.origin[axis], direction = ray.direction[axis];
					if (Mathf.Abs(direction) < 1e-6f)
					{
						if (origin < min || origin > max)
							far = -1f;
						continue;
					}
					float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
				}
				if (near > far || found && near >= hitInfo.distance)
					continue;
				found = true;
				hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1)
		{
			RaycastHit hitInfo;
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		static List<Collider> Colliders()
		{
			var found = new List<Collider>();
			foreach (GameObject go in Scene.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider collider && collider.enabled && !c.destroyed)
							found.Add(collider);
			return found;
		}

		/// <summary>Not Unity's: one physics step, run by the frame loop after FixedUpdate.</summary>
		internal static void Simulate(float dt)
		{
			List<Collider> colliders = Colliders();
			foreach (Rigidbody body in Scene.AllObjects().Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Rigidbody>()).ToList())
				if (!body.isKinematic)
					Move(body, dt, colliders);
			// Trigger contacts: a trigger and another collider overlapping, one of them under a Rigidbody.
			var now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in colliders)
			{
				Rigidbody body = a.attachedRigidbody;
				if (body == null)
					continue;
				foreach (Collider b in colliders)
					if (b != a && (a.isTrigger || b.isTrigger) && b.attachedRigidbody != body && a.bounds.Intersects(b.bounds)
						&& !now.Contains((b, a)))
						now.Add((a, b));
			}
			foreach ((Collider a, Collider b) in now.ToList())
			{
				bool entered = !touching.Contains((a, b)) && !touching.Contains((b, a));
				Send(a, b, entered ? "OnTriggerEnter" : "OnTriggerStay");
			}
			foreach ((Collider a, Collider b) in touching)
				if (!now.Contains((a, b)) && !now.Contains((b, a)))
					Send(a, b, "OnTriggerExit");
			touching = now;
		}

		/// <summary>Gravity and velocity; a body falling onto a solid collider rests on its top.</summary>
		static void Move(Rigidbody body, float dt, List<Collider> colliders)
		{
			if (body.useGravity)
				body.velocity += gravity * dt;
			List<Collider> own = body.GetComponents<Collider>().Where(c => c.enabled && !c.isTrigger).ToList();
			float bottom = own.Count == 0 ? 0 : own.Min(c => c.bounds.min.y);
			body.transform.position += body.velocity * dt;
			if (own.Count == 0 || body.velocity.y > 0)
				return;
			foreach (Collider ground in colliders)
			{
				if (ground.isTrigger || ground.attachedRigidbody == body)
					continue;
				Bounds g = ground.bounds;
				foreach (Collider part in own)
				{
					Bounds b = part.bounds;
					if (b.Intersects(g) && bottom >= g.max.y - 0.01f)
					{
						body.transform.position += new Vector3(0, g.max.y - b.min.y, 0);
						body.velocity = new Vector3(body.velocity.x, 0, body.velocity.z);
					}
				}
			}
		}

		/// <summary>Both objects get the message, while both are still there.</summary>
		static void Send(Collider a, Collider b, string message)
		{
			if (Live(a) && Live(b))
				a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (Live(a) && Live(b))
				b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		static bool Live(Collider c)
		{
			return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy;
		}

		internal static void Reset()
		{
			touching.Clear();
		}
	}
}

// Stand-in for Unity's engine (colliders, Rigidbody, Physics): plain objects that keep what is set
// on them; no simulation (a ray cast is answered from the box colliders' places). A collision is
// delivered by calling the script's OnTriggerEnter / OnCollisionEnter, as the engine would on contact.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Bounds bounds;
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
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

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject { get { return collider == null ? null : collider.gameObject; } }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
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

		public static int NameToLayer(string layerName) { return 0; }
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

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
	}
}

// Stand-in for Unity's 3D physics (PhysX in the engine): Physics.gravity and the fixed step, Rigidbody,
// Collider and Collision. Plain: bodies move by their velocity under gravity; no contact solver. The host
// delivers contacts by sending OnCollisionEnter/Exit with a Collision it builds.
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// Called by the engine loop after FixedUpdate: moves every body on an active GameObject.
		internal static void Step(float dt)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody>())
				body.Integrate(dt);
		}

		// The settings back to Unity's defaults, for a fresh world.
		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }

		public bool isKinematic { get; set; }

		public bool useGravity { get; set; } = true;

		internal void Integrate(float dt)
		{
			if (isKinematic)
				return;
			if (useGravity)
				velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		public bool isTrigger { get; set; }

		public Rigidbody attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody>(); }
		}
	}

	public struct ContactPoint
	{
		Vector3 _point;
		Vector3 _normal;
		Collider _thisCollider;
		Collider _otherCollider;

		public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			_point = point;
			_normal = normal;
			_thisCollider = thisCollider;
			_otherCollider = otherCollider;
		}

		public Vector3 point { get { return _point; } }
		public Vector3 normal { get { return _normal; } }
		public Collider thisCollider { get { return _thisCollider; } }
		public Collider otherCollider { get { return _otherCollider; } }
	}

	// What OnCollisionEnter/Stay/Exit receive; the host builds one as the engine would.
	public class Collision
	{
		public Collision()
		{
			contacts = new ContactPoint[0];
		}

		// collider: the one touched; one contact at point with normal.
		public Collision(Collider collider, Collider thisCollider, Vector3 point, Vector3 normal)
		{
			this.collider = collider;
			contacts = new[] { new ContactPoint(point, normal, thisCollider, collider) };
		}

		/// <summary>
		/// Settable here so the host can fill one in; in Unity these three properties are
		/// read-only.
		/// </summary>
		public Collider collider { get; set; }
		public ContactPoint[] contacts { get; set; }
		public Vector3 relativeVelocity { get; set; }

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}

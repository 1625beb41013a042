// Stand-in for Unity's 2D physics (Box2D in the engine): Physics2D (gravity, Raycast, the fixed step),
// Rigidbody2D, PhysicsMaterial2D, RaycastHit2D, Collision2D and ContactPoint2D. Plain: bodies move by their
// velocity under gravity and forces; there is no contact solver. Contacts reach the game when the host sends
// OnCollisionEnter2D / OnTriggerEnter2D with a Collision2D or Collider2D it builds, as the engine would.
using System;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public static class Physics2D
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static Vector2 gravity = new Vector2(0f, -9.81f);

		// Unity 4 raycasts report trigger colliders too.
		public static bool raycastsHitTriggers = true;

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return Raycast(origin, direction, distance, DefaultRaycastLayers);
		}

		// The nearest enabled collider on an active GameObject whose layer is in the mask, along the ray.
		// A ray that starts inside a collider hits it at distance 0; a zero direction tests the origin only.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hit = new RaycastHit2D();
			bool pointOnly = direction.sqrMagnitude < 1e-12f;
			Vector2 dir = pointOnly ? Vector2.zero : direction.normalized;
			float best = float.PositiveInfinity;
			foreach (var collider in Object.FindObjectsOfType<Collider2D>())
			{
				if (!collider.enabled || (layerMask & (1 << collider.gameObject.layer)) == 0)
					continue;
				if (collider.isTrigger && !raycastsHitTriggers)
					continue;
				if (collider.OverlapPoint(origin))
				{
					if (best > 0f)
					{
						best = 0f;
						hit = new RaycastHit2D(collider, origin, -dir, 0f, 0f);
					}
					continue;
				}
				if (pointOnly)
					continue;
				float d;
				Vector2 normal;
				if (collider.RaycastShape(origin, dir, distance, out d, out normal) && d < best)
				{
					best = d;
					float fraction = float.IsInfinity(distance) || distance <= 0f ? 0f : d / distance;
					hit = new RaycastHit2D(collider, origin + dir * d, normal, d, fraction);
				}
			}
			return hit;
		}

		// Called by the engine loop after FixedUpdate: moves every body on an active GameObject.
		internal static void Step(float dt)
		{
			foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
				body.Integrate(dt);
		}

		// The settings back to Unity's defaults, for a fresh world.
		internal static void Reset()
		{
			gravity = new Vector2(0f, -9.81f);
			raycastsHitTriggers = true;
		}
	}

	public class Rigidbody2D : Component
	{
		float _mass = 1f;
		Vector2 _force;
		float _torque;
		bool _hasMovePosition;
		Vector2 _movePosition;
		bool _hasMoveRotation;
		float _moveRotation;

		public Vector2 velocity { get; set; }

		// Degrees per second around z.
		public float angularVelocity { get; set; }

		public bool isKinematic { get; set; }

		public float gravityScale { get; set; } = 1f;

		public float drag { get; set; }

		public float mass
		{
			get { return _mass; }
			set { _mass = Math.Max(value, 0.0001f); }
		}

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse)
				velocity += force / _mass;
			else
				_force += force;
		}

		// Torque in newton-metres; the body's inertia is taken as its mass.
		public void AddTorque(float torque)
		{
			AddTorque(torque, ForceMode2D.Force);
		}

		public void AddTorque(float torque, ForceMode2D mode)
		{
			if (mode == ForceMode2D.Impulse)
				angularVelocity += torque / _mass * Mathf.Rad2Deg;
			else
				_torque += torque;
		}

		public void MovePosition(Vector2 position)
		{
			_hasMovePosition = true;
			_movePosition = position;
		}

		public void MoveRotation(float angle)
		{
			_hasMoveRotation = true;
			_moveRotation = angle;
		}

		internal void Integrate(float dt)
		{
			var t = transform;
			if (_hasMovePosition)
				t.position = new Vector3(_movePosition.x, _movePosition.y, t.position.z);
			if (_hasMoveRotation)
				t.rotation = Quaternion.Euler(0f, 0f, _moveRotation);
			if (!isKinematic)
			{
				velocity += (Physics2D.gravity * gravityScale + _force / _mass) * dt;
				if (drag > 0f)
					velocity *= 1f / (1f + dt * drag);
				angularVelocity += _torque / _mass * Mathf.Rad2Deg * dt;
				if (!_hasMovePosition)
				{
					Vector2 step = velocity * dt;
					t.position += new Vector3(step.x, step.y, 0f);
				}
				if (!_hasMoveRotation && angularVelocity != 0f)
					t.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * t.rotation;
			}
			_force = Vector2.zero;
			_torque = 0f;
			_hasMovePosition = false;
			_hasMoveRotation = false;
		}
	}

	public class PhysicsMaterial2D : Object
	{
		public float friction = 0.4f;
		public float bounciness;

		public PhysicsMaterial2D()
		{
		}

		public PhysicsMaterial2D(string name)
		{
			this.name = name;
		}
	}

	public struct RaycastHit2D
	{
		Collider2D _collider;
		Vector2 _point;
		Vector2 _normal;
		float _distance;
		float _fraction;

		public RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance, float fraction)
		{
			_collider = collider;
			_point = point;
			_normal = normal;
			_distance = distance;
			_fraction = fraction;
		}

		public Collider2D collider { get { return _collider; } }
		public Vector2 point { get { return _point; } }
		public Vector2 normal { get { return _normal; } }
		public float distance { get { return _distance; } }
		public float fraction { get { return _fraction; } }
		public Transform transform { get { return _collider != null ? _collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return _collider != null ? _collider.attachedRigidbody : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit._collider != null;
		}
	}

	// One contact as the receiver sees it: collider is the one it touched, otherCollider its own.
	public struct ContactPoint2D
	{
		Vector2 _point;
		Vector2 _normal;
		Collider2D _collider;
		Collider2D _otherCollider;

		public ContactPoint2D(Vector2 point, Vector2 normal, Collider2D collider, Collider2D otherCollider)
		{
			_point = point;
			_normal = normal;
			_collider = collider;
			_otherCollider = otherCollider;
		}

		public Vector2 point { get { return _point; } }
		public Vector2 normal { get { return _normal; } }
		public Collider2D collider { get { return _collider; } }
		public Collider2D otherCollider { get { return _otherCollider; } }
	}

	// What OnCollisionEnter2D/Stay2D/Exit2D receive; the host builds one as the engine would.
	public class Collision2D
	{
		public Collision2D()
		{
			contacts = new ContactPoint2D[0];
		}

		// collider: the one touched; otherCollider: the receiver's own; one contact at point with normal.
		public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 point, Vector2 normal)
			: this(collider, otherCollider, point, normal, Vector2.zero)
		{
		}

		public Collision2D(Collider2D collider, Collider2D otherCollider, Vector2 point, Vector2 normal, Vector2 relativeVelocity)
		{
			this.collider = collider;
			contacts = new[] { new ContactPoint2D(point, normal, collider, otherCollider) };
			this.relativeVelocity = relativeVelocity;
		}

		/// <summary>
		/// Settable here so the host can build one; in Unity these four properties are read-only.
		/// </summary>
		public Collider2D collider { get; set; }
		public ContactPoint2D[] contacts { get; set; }
		public Vector2 relativeVelocity { get; set; }
		public bool enabled { get; set; } = true;

		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
	}
}

// Stands in for the JellySprite soft-body asset (JellySprite, ReferencePoint, JellySprite.JellyCollision2D),
// without the soft-body physics: the jelly holds a ring of reference points (child objects of a separate root,
// each with a Rigidbody2D and a CircleCollider2D, on the jelly's layer and with its tag) around a central point,
// and SetPosition moves the jelly and puts every point back at its initial offset. A collision delivered to a
// point's GameObject is passed to the jelly's GameObject as OnJellyCollisionEnter2D/Stay2D/Exit2D, as the asset does.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class JellySprite : MonoBehaviour
{
	public class JellyCollision2D
	{
		public Collision2D Collision2D;
		public ReferencePoint ReferencePoint;
	}

	// The ring: how many points, their distance from the centre, and the radius of each point's collider.
	public int pointCount = 8;
	public float radius = 0.5f;
	public float pointRadius = 0.1f;

	readonly List<ReferencePoint> _referencePoints = new List<ReferencePoint>();
	ReferencePoint _centralPoint;
	GameObject _pointRoot;

	// The central point first, then the ring.
	public List<ReferencePoint> ReferencePoints
	{
		get { return _referencePoints; }
	}

	public ReferencePoint CentralPoint
	{
		get { return _centralPoint; }
	}

	void Awake()
	{
		CreateReferencePoints();
	}

	void OnEnable()
	{
		if (_pointRoot != null)
		{
			_pointRoot.SetActive(true);
		}
	}

	void OnDisable()
	{
		if (_pointRoot != null)
		{
			_pointRoot.SetActive(false);
		}
	}

	void OnDestroy()
	{
		if (_pointRoot != null)
		{
			Destroy(_pointRoot);
		}
	}

	// Builds the points again from pointCount, radius and pointRadius, around the jelly's position.
	public void CreateReferencePoints()
	{
		if (_pointRoot != null)
		{
			DestroyImmediate(_pointRoot);
		}
		_referencePoints.Clear();
		_pointRoot = new GameObject(name + " Reference Points");
		_pointRoot.layer = gameObject.layer;
		_pointRoot.transform.position = transform.position;
		_centralPoint = AddPoint("Central Point", Vector3.zero);
		for (int i = 0; i < pointCount; i++)
		{
			float angle = i * Mathf.PI * 2f / pointCount;
			AddPoint("Reference Point " + i, new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * radius);
		}
		_pointRoot.SetActive(enabled && gameObject.activeInHierarchy);
	}

	ReferencePoint AddPoint(string pointName, Vector3 offset)
	{
		GameObject pointObject = new GameObject(pointName);
		pointObject.layer = gameObject.layer;
		pointObject.tag = gameObject.tag;
		pointObject.transform.parent = _pointRoot.transform;
		pointObject.transform.position = transform.position + offset;
		pointObject.AddComponent<Rigidbody2D>();
		pointObject.AddComponent<CircleCollider2D>().radius = pointRadius;
		ReferencePoint point = new ReferencePoint(pointObject, offset);
		pointObject.AddComponent<JellySpriteReferencePoint>().Attach(this, point);
		_referencePoints.Add(point);
		return point;
	}

	public void SetPosition(Vector3 position, bool resetVelocity)
	{
		transform.position = position;
		if (_pointRoot != null)
		{
			_pointRoot.transform.position = position;
		}
		foreach (ReferencePoint point in _referencePoints)
		{
			point.transform.position = position + point.InitialOffset;
			if (resetVelocity)
			{
				point.Body2D.velocity = Vector2.zero;
				point.Body2D.angularVelocity = 0f;
			}
		}
	}
}

// One body of the jelly: its GameObject, Rigidbody2D, collider and offset from the centre when built.
public class ReferencePoint
{
	readonly GameObject _gameObject;
	readonly Rigidbody2D _body2D;
	readonly CircleCollider2D _collider;
	readonly Vector3 _initialOffset;

	public ReferencePoint(GameObject gameObject, Vector3 initialOffset)
	{
		_gameObject = gameObject;
		_body2D = gameObject.GetComponent<Rigidbody2D>();
		_collider = gameObject.GetComponent<CircleCollider2D>();
		_initialOffset = initialOffset;
	}

	public GameObject GameObject
	{
		get { return _gameObject; }
	}

	public Transform transform
	{
		get { return _gameObject.transform; }
	}

	public Rigidbody2D Body2D
	{
		get { return _body2D; }
	}

	public CircleCollider2D Collider
	{
		get { return _collider; }
	}

	public Vector3 InitialOffset
	{
		get { return _initialOffset; }
	}
}

// Sits on each reference point and passes the collisions it receives to the jelly's GameObject.
public class JellySpriteReferencePoint : MonoBehaviour
{
	JellySprite _jellySprite;
	ReferencePoint _referencePoint;

	public ReferencePoint ReferencePoint
	{
		get { return _referencePoint; }
	}

	public void Attach(JellySprite jellySprite, ReferencePoint referencePoint)
	{
		_jellySprite = jellySprite;
		_referencePoint = referencePoint;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		Forward("OnJellyCollisionEnter2D", collision);
	}

	void OnCollisionStay2D(Collision2D collision)
	{
		Forward("OnJellyCollisionStay2D", collision);
	}

	void OnCollisionExit2D(Collision2D collision)
	{
		Forward("OnJellyCollisionExit2D", collision);
	}

	void Forward(string message, Collision2D collision)
	{
		if (_jellySprite == null)
		{
			return;
		}
		JellySprite.JellyCollision2D jellyCollision = new JellySprite.JellyCollision2D();
		jellyCollision.Collision2D = collision;
		jellyCollision.ReferencePoint = _referencePoint;
		_jellySprite.gameObject.SendMessage(message, jellyCollision, SendMessageOptions.DontRequireReceiver);
	}
}

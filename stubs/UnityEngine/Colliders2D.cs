// Stand-in for Unity's 2D colliders: Collider2D and the Box, Circle and Polygon shapes. Each keeps its
// shape in local space and answers in world space (through its Transform's position, rotation and scale):
// bounds, OverlapPoint and the ray test Physics2D.Raycast uses.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }

		public PhysicsMaterial2D sharedMaterial { get; set; }

		public Vector2 offset { get; set; }

		public Rigidbody2D attachedRigidbody
		{
			get { return GetComponentInParent<Rigidbody2D>(); }
		}

		// The axis-aligned box around the shape in world space.
		public Bounds bounds
		{
			// Unity gives an empty box for a disabled collider or an inactive GameObject; this
			// stub never checks either and always measures the shape.
			get
			{
				var points = new List<Vector2>();
				AddWorldExtremes(points);
				float z = transform.position.z;
				if (points.Count == 0)
					return new Bounds(transform.position, Vector3.zero);
				Vector2 min = points[0];
				Vector2 max = points[0];
				foreach (var p in points)
				{
					min = Vector2.Min(min, p);
					max = Vector2.Max(max, p);
				}
				Vector2 center = (min + max) * 0.5f;
				Vector2 size = max - min;
				return new Bounds(new Vector3(center.x, center.y, z), new Vector3(size.x, size.y, 0f));
			}
		}

		public bool OverlapPoint(Vector2 point)
		{
			return ContainsWorld(point);
		}

		// Points whose box is the shape's box (corners of a polygon, or a circle's box corners).
		internal virtual void AddWorldExtremes(List<Vector2> points)
		{
		}

		internal virtual bool ContainsWorld(Vector2 point)
		{
			return false;
		}

		// A ray from outside the shape; dir is normalized. The distance to the first crossing and its normal.
		internal virtual bool RaycastShape(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = Vector2.zero;
			return false;
		}

		internal Vector2 ToWorld(Vector2 local)
		{
			Vector3 p = transform.TransformPoint(new Vector3(local.x, local.y, 0f));
			return new Vector2(p.x, p.y);
		}

		internal Vector2[] ToWorld(Vector2[] local)
		{
			var world = new Vector2[local.Length];
			for (int i = 0; i < local.Length; i++)
				world[i] = ToWorld(local[i] + offset);
			return world;
		}

		static float Cross(Vector2 a, Vector2 b)
		{
			return a.x * b.y - a.y * b.x;
		}

		// Even-odd rule.
		internal static bool PolygonContains(Vector2[] polygon, Vector2 p)
		{
			bool inside = false;
			for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
			{
				Vector2 a = polygon[i];
				Vector2 b = polygon[j];
				if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x)
					inside = !inside;
			}
			return inside;
		}

		// The nearest crossing of the ray with the edges of a closed polygon (or an open chain).
		internal static bool RaycastEdges(Vector2[] points, bool closed, Vector2 origin, Vector2 dir, float maxDistance, ref float distance, ref Vector2 normal)
		{
			bool found = false;
			int count = closed ? points.Length : points.Length - 1;
			for (int i = 0; i < count; i++)
			{
				Vector2 a = points[i];
				Vector2 b = points[(i + 1) % points.Length];
				Vector2 edge = b - a;
				float denom = Cross(dir, edge);
				if (Math.Abs(denom) < 1e-9f)
					continue;
				Vector2 toA = a - origin;
				float t = Cross(toA, edge) / denom;
				float s = Cross(toA, dir) / denom;
				if (t < 0f || t > maxDistance || s < 0f || s > 1f || t >= distance)
					continue;
				Vector2 n = new Vector2(edge.y, -edge.x).normalized;
				if (Vector2.Dot(n, dir) > 0f)
					n = -n;
				distance = t;
				normal = n;
				found = true;
			}
			return found;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;

		// Unity 4 name of offset.
		public Vector2 center
		{
			get { return offset; }
			set { offset = value; }
		}

		Vector2[] WorldCorners()
		{
			Vector2 h = size * 0.5f;
			return ToWorld(new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) });
		}

		internal override void AddWorldExtremes(List<Vector2> points)
		{
			points.AddRange(WorldCorners());
		}

		internal override bool ContainsWorld(Vector2 point)
		{
			return PolygonContains(WorldCorners(), point);
		}

		internal override bool RaycastShape(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = float.PositiveInfinity;
			normal = Vector2.zero;
			return RaycastEdges(WorldCorners(), true, origin, dir, maxDistance, ref distance, ref normal);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		// Unity 4 name of offset.
		public Vector2 center
		{
			get { return offset; }
			set { offset = value; }
		}

		Vector2 WorldCenter()
		{
			return ToWorld(offset);
		}

		float WorldRadius()
		{
			Vector3 scale = transform.lossyScale;
			return radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
		}

		internal override void AddWorldExtremes(List<Vector2> points)
		{
			Vector2 c = WorldCenter();
			float r = WorldRadius();
			points.Add(c - new Vector2(r, r));
			points.Add(c + new Vector2(r, r));
		}

		internal override bool ContainsWorld(Vector2 point)
		{
			float r = WorldRadius();
			return (point - WorldCenter()).sqrMagnitude <= r * r;
		}

		internal override bool RaycastShape(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = 0f;
			normal = Vector2.zero;
			Vector2 c = WorldCenter();
			float r = WorldRadius();
			Vector2 m = origin - c;
			float b = Vector2.Dot(m, dir);
			float disc = b * b - (m.sqrMagnitude - r * r);
			if (disc < 0f)
				return false;
			float t = -b - (float)Math.Sqrt(disc);
			if (t < 0f || t > maxDistance)
				return false;
			distance = t;
			normal = (origin + dir * t - c).normalized;
			return true;
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		List<Vector2[]> _paths = new List<Vector2[]> { new Vector2[0] };

		public int pathCount
		{
			get { return _paths.Count; }
			set
			{
				while (_paths.Count < value)
					_paths.Add(new Vector2[0]);
				if (_paths.Count > value)
					_paths.RemoveRange(value, _paths.Count - value);
			}
		}

		// The first path.
		public Vector2[] points
		{
			get { return _paths.Count > 0 ? (Vector2[])_paths[0].Clone() : new Vector2[0]; }
			set { SetPath(0, value); }
		}

		public void SetPath(int index, Vector2[] points)
		{
			if (index < 0)
				throw new ArgumentOutOfRangeException("index");
			if (index >= _paths.Count)
				pathCount = index + 1;
			_paths[index] = points != null ? (Vector2[])points.Clone() : new Vector2[0];
		}

		public int GetTotalPointCount()
		{
			int total = 0;
			foreach (var path in _paths)
				total += path.Length;
			return total;
		}

		internal override void AddWorldExtremes(List<Vector2> points)
		{
			foreach (var path in _paths)
				points.AddRange(ToWorld(path));
		}

		internal override bool ContainsWorld(Vector2 point)
		{
			foreach (var path in _paths)
				if (path.Length >= 3 && PolygonContains(ToWorld(path), point))
					return true;
			return false;
		}

		internal override bool RaycastShape(Vector2 origin, Vector2 dir, float maxDistance, out float distance, out Vector2 normal)
		{
			distance = float.PositiveInfinity;
			normal = Vector2.zero;
			bool found = false;
			foreach (var path in _paths)
				if (path.Length >= 3 && RaycastEdges(ToWorld(path), true, origin, dir, maxDistance, ref distance, ref normal))
					found = true;
			return found;
		}
	}
}

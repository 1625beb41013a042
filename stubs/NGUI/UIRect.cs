// Stand-in for NGUI's UIRect: the base of widgets, holding the four anchors (a target transform, a relative
// position on the target's side and an absolute pixel offset) and SetAnchor, which anchors all four sides.
using System;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	[Serializable]
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint()
		{
		}

		public AnchorPoint(float relative)
		{
			this.relative = relative;
		}

		public void Set(Transform target, float relative, int absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = absolute;
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	// Anchors every side to the same object: left and bottom to its lower-left edges, right and top to its
	// upper-right edges, each moved by its pixel offset.
	public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
	{
		Transform target = go != null ? go.transform : null;
		leftAnchor.Set(target, 0f, left);
		rightAnchor.Set(target, 1f, right);
		bottomAnchor.Set(target, 0f, bottom);
		topAnchor.Set(target, 1f, top);
	}
}

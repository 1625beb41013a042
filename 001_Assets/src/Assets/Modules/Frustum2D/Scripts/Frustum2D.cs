/*
 * Keeps a world-space rectangle covering what the attached camera sees and exposes its edges, size
 * and center as floats. The rectangle stays at the default empty Bounds until UpdateFrustum2D is
 * called, and changes only when it is called again.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class Frustum2D : MonoBehaviour
{
	[HideInInspector]
	public Bounds bounds;
	
	public float yMin
	{
		get
		{
			return bounds.min.y;
		}
	}
	
	public float yMax
	{
		get
		{
			return bounds.max.y;
		}
	}
	
	public float xMin
	{
		get
		{
			return bounds.min.x;
		}
	}
	
	public float xMax
	{
		get
		{
			return bounds.max.x;
		}
	}
	
	public float width
	{
		get
		{
			return bounds.size.x;
		}
	}
	
	public float height
	{
		get
		{
			return bounds.size.y;
		}
	}
	
	public float xCenter
	{
		get
		{
			return bounds.center.x;
		}
	}
	
	public float yCenter
	{
		get
		{
			return bounds.center.y;
		}
	}
	
	public void UpdateFrustum2D()
	{		
		// Viewport corners (0,0) and (1,1) map to the bottom-left and top-right world points.
		// Their difference is the visible size, and the bounds are centred on the camera's
		// position.
		var fMin = camera.ViewportToWorldPoint(Vector3.zero);
		var fMax = camera.ViewportToWorldPoint(Vector3.one);
		
		bounds = new Bounds(transform.position, fMax - fMin);
	}
}

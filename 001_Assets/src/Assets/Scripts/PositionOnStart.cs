/*
 * Moves this object to a screen edge or the center at Start, using the bounds of a Frustum2D. When
 * no frustum is assigned, it uses the UICamera2D singleton's frustum instead. Each axis is chosen
 * on its own, and None leaves that coordinate untouched.
 */
using UnityEngine;

public class PositionOnStart : MonoBehaviour 
{
	public enum HorizontalScreenPosition {
		None,
		Center,
		Left,
		Right
	}

	public enum VerticalScreenPosition {
		None,
		Center,
		Top,
		Bottom
	}
	
	public HorizontalScreenPosition horizontalScreenPosition;
	public VerticalScreenPosition	verticalScreenPosition;
	public Frustum2D 					frustum;
	
	void Awake () {
		if(frustum == null)
			frustum = Singleton<UICamera2D>.inst.frustum;	
	}

	// Use this for initialization
	void Start () {
		if(frustum == null) {
			frustum = Singleton<UICamera2D>.inst.frustum;
		}
		if(horizontalScreenPosition != HorizontalScreenPosition.None) {
			transform.SetX (GetHorizontalPos(horizontalScreenPosition));
		}
		if(verticalScreenPosition != VerticalScreenPosition.None) {
			transform.SetY(GetVerticalPos((verticalScreenPosition)));
		}
	}

	/// <summary>
	/// Maps the choice to the frustum's x bounds; None, or any value without a case, yields 0.
	/// </summary>
	public float GetHorizontalPos(HorizontalScreenPosition screenPos)
	{
		float pos = 0;
		switch(screenPos) {
		case HorizontalScreenPosition.Center:
			pos = frustum.xCenter;
			break;
		case HorizontalScreenPosition.Left:
			pos = frustum.xMin;
			break;
		case HorizontalScreenPosition.Right:
			pos = frustum.xMax;
			break;
		}
		return pos;
	}

	/// <summary>
	/// Works the same way vertically: Top reads yMax and Bottom reads yMin, and None yields 0.
	/// </summary>
	public float GetVerticalPos(VerticalScreenPosition screenPos)
	{
		float pos = 0;
		switch(screenPos) {
		case VerticalScreenPosition.Center:
			pos = frustum.yCenter;
			break;
		case VerticalScreenPosition.Top:
			pos = frustum.yMax;
			break;
		case VerticalScreenPosition.Bottom:
			pos = frustum.yMin;
			break;
		}
		return pos;
	}
}

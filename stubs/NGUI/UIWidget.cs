// Stand-in for NGUI's UIWidget: a drawn rectangle that holds its colour, alpha and size in pixels. A size can
// follow the widget's aspect ratio, and when both anchors of an axis target the same widget, that axis' size
// follows the anchors (the target's size between the relative points, plus the offsets).
using UnityEngine;

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	[SerializeField]
	Color _color = Color.white;
	[SerializeField]
	int _width = 100;
	[SerializeField]
	int _height = 100;
	[SerializeField]
	AspectRatioSource _keepAspectRatio = AspectRatioSource.Free;
	[SerializeField]
	float _aspectRatio = 1f;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public float alpha
	{
		get { return _color.a; }
		set { _color.a = value; }
	}

	public int width
	{
		get
		{
			int anchored;
			return SizeFromAnchors(leftAnchor, rightAnchor, true, out anchored) ? anchored : _width;
		}
		set
		{
			_width = value;
			if (_keepAspectRatio != AspectRatioSource.Free)
				_height = Mathf.RoundToInt(_width / _aspectRatio);
		}
	}

	public int height
	{
		get
		{
			int anchored;
			return SizeFromAnchors(bottomAnchor, topAnchor, false, out anchored) ? anchored : _height;
		}
		set
		{
			_height = value;
			if (_keepAspectRatio != AspectRatioSource.Free)
				_width = Mathf.RoundToInt(_height * _aspectRatio);
		}
	}

	// Turning it on keeps the current width/height ratio for later size changes.
	public AspectRatioSource keepAspectRatio
	{
		get { return _keepAspectRatio; }
		set
		{
			_keepAspectRatio = value;
			if (value != AspectRatioSource.Free && _width > 0 && _height > 0)
				_aspectRatio = (float)_width / _height;
		}
	}

	// Sets both sides at once (for subclasses that take their size from their art).
	protected void SetSize(int width, int height)
	{
		_width = width;
		_height = height;
		if (width > 0 && height > 0)
			_aspectRatio = (float)width / height;
	}

	bool SizeFromAnchors(AnchorPoint low, AnchorPoint high, bool horizontal, out int size)
	{
		size = 0;
		if (low.target == null || low.target != high.target)
			return false;
		UIWidget target = low.target.GetComponent<UIWidget>();
		if (target == null || target == this)
			return false;
		int targetSize = horizontal ? target.width : target.height;
		size = Mathf.RoundToInt(targetSize * (high.relative - low.relative)) + high.absolute - low.absolute;
		return true;
	}
}

// Stand-in for NGUI's TweenAlpha: tweens the alpha of the widget on its GameObject from `from` to `to`.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	float _value = 1f;

	public float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			return widget != null ? widget.alpha : _value;
		}
		set
		{
			_value = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
				widget.alpha = value;
		}
	}

	protected override void OnUpdate(float t, bool isFinished)
	{
		value = from + (to - from) * t;
	}
}

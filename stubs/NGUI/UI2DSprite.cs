// Stand-in for NGUI's UI2DSprite: a widget that draws a Unity Sprite; MakePixelPerfect sizes the widget to
// the sprite's pixel size.
using UnityEngine;

public class UI2DSprite : UIWidget
{
	[SerializeField]
	Sprite _sprite;

	public Sprite sprite2D
	{
		get { return _sprite; }
		set { _sprite = value; }
	}

	public void MakePixelPerfect()
	{
		if (_sprite == null)
			return;
		Rect rect = _sprite.rect;
		SetSize(Mathf.RoundToInt(rect.width), Mathf.RoundToInt(rect.height));
	}
}

// Stand-in for NGUI's UITexture: a widget that draws a texture (profile pictures here).
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField]
	Texture _mainTexture;

	public Texture mainTexture
	{
		get { return _mainTexture; }
		set { _mainTexture = value; }
	}
}

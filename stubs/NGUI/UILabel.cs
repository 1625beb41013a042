// Stand-in for NGUI's UILabel: a widget that holds its text, font size and gradient switch.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField]
	string _text = "";
	[SerializeField]
	int _fontSize = 16;
	[SerializeField]
	bool _applyGradient;

	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	// A property so that GoKit's intProp("fontSize") can tween it.
	public int fontSize
	{
		get { return _fontSize; }
		set { _fontSize = value; }
	}

	public bool applyGradient
	{
		get { return _applyGradient; }
		set { _applyGradient = value; }
	}
}

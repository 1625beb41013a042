/*
 * A sprite-and-TextMesh button: a background and a foreground sprite are scaled to fit the label
 * plus padding. While pressed, the foreground and label drop by offset, and onBtnDown and onBtnUp
 * are raised from the child ClickEvents. Disabling hides every renderer and detaches the click
 * handlers.
 */
using UnityEngine;

[System.Serializable]
public class ButtonColors {
	public Color clrFg = Color.cyan;
	public Color clrBg = Color.blue;
	public Color clrLabel = Color.white;
}

public class SimpleButton : MonoBehaviour {
	public float offset = 0.1f;
	public Vector2 padding = Vector2.zero;

	public ButtonColors colorsEnabled;

	TextMesh _textMesh;
	TextMesh _textMeshShd;
	SpriteRenderer _sprtBg;
	SpriteRenderer _sprtFg;
	ClickEvents _clickEvents;

	public event System.Action onBtnDown = delegate {};
	public event System.Action onBtnUp = delegate {};

	public string text {
		get {
			return _textMesh.text;
		}
		set {
			_textMesh.text = value;
			_textMeshShd.text = value;
			UpdateSize();
		}
	}
	
	void Awake () {
		// Requires children named Lbl, LblShd, Bg and Fg, plus a ClickEvents somewhere below.
		_textMesh = transform.FindChild("Lbl").GetComponent<TextMesh>();
		_textMeshShd = transform.FindChild("LblShd").GetComponent<TextMesh>();
		_sprtBg = transform.FindChild("Bg").GetComponent<SpriteRenderer>();
		_sprtFg = transform.FindChild("Fg").GetComponent<SpriteRenderer>();
		_clickEvents = GetComponentInChildren<ClickEvents>();
	}

	void OnEnable () {
		_clickEvents.onMouseDown += HandleMouseDown;
		_clickEvents.onMouseUp += HandleMouseUp;
		_textMesh.renderer.enabled = true;
		_textMeshShd.renderer.enabled = true;
		_sprtBg.enabled = true;
		_sprtFg.enabled = true;
		ApplyColors(colorsEnabled);
		UpdateSize();
		SetIsPressed(false);
	}

	void OnDisable () {
		_clickEvents.onMouseDown -= HandleMouseDown;
		_clickEvents.onMouseUp -= HandleMouseUp;
		_textMesh.renderer.enabled = false;
		_textMeshShd.renderer.enabled = false;
		_sprtBg.enabled = false;
		_sprtFg.enabled = false;
	}
	
	void HandleMouseDown () {
		SetIsPressed(true);
		onBtnDown();
	}

	void HandleMouseUp () {
		SetIsPressed(false);
		onBtnUp();
	}

	void ApplyColors (ButtonColors colors) {
		_sprtBg.color = colors.clrBg;
		_sprtFg.color = colors.clrFg;
		_textMesh.color = colors.clrLabel;
		// The shadow text reuses the background colour.
		_textMeshShd.color = colors.clrBg;
	}

	void UpdateSize () {
		Bounds bounds = _textMesh.renderer.bounds;
		float width = bounds.size.x + padding.x;
		float height = bounds.size.y + padding.y;
		// Sprites are scaled by 24 per text unit: text 2 wide with padding 0.5 gives an x scale of
		// 60.
		Vector3 localScale = new Vector3(width, height, 1) * 24;
		_sprtBg.transform.localScale = localScale;
		_sprtFg.transform.localScale = localScale;
		_textMesh.transform.SetLocalX(width / 2);
		_textMeshShd.transform.SetLocalX(width / 2);
	}

	void SetIsPressed (bool isPressed) {
		// With offset 0.1 the label sits at 0.1 and its shadow at 0.12 when up, and at 0 and 0.02
		// while pressed.
		float y = (isPressed ? 0 : offset);
		_sprtFg.transform.SetLocalY(y);
		_textMesh.transform.SetLocalY(y);
		_textMeshShd.transform.SetLocalY((y + 0.02f));
	}
}

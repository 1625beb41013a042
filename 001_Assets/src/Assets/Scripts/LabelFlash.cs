/*
 * Briefly tints the sibling Label to clr for duration seconds, then restores the colour it had at
 * Start; calling Flash again restarts the timer.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Label))]
public class LabelFlash : MonoBehaviour {
	public float duration = 0.2f;
	public Color clr = Color.white;

	Label _label;
	Color _originalColor;

	void Start () {
		_label = GetComponent<Label>();
		_originalColor = _label.color;
	}

	public void Flash () {
		StopCoroutine("FlashCR");
		StartCoroutine("FlashCR");
	}

	IEnumerator FlashCR () {
		_label.color = clr;
		yield return new WaitForSeconds(duration);
		_label.color = _originalColor;
	}
}

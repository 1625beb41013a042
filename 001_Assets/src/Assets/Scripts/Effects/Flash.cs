/*
 * Turns every AbstractFlashable on this GameObject white for duration seconds, then back, and then
 * runs an optional callback. StartFlash stores the callback and starts FlashCR by name, so that
 * OnDisable and Reset can stop it.
 */
using UnityEngine;
using System.Collections;

public class Flash : MonoBehaviour 
{
	AbstractFlashable[] _flashables;

	public float duration = 0.12f;

	System.Action _onComplete;

	void Awake ()
	{
		// Gathers components from this GameObject only, not from its children.
		_flashables = GetComponents<AbstractFlashable>();
	}

	void OnEnable ()
	{

	}

	void OnDisable ()
	{
		StopCoroutine("FlashCR");
	}

	public void StartFlash (System.Action onComplete = null)
	{
		_onComplete = onComplete;

		StartCoroutine("FlashCR");
	}

	IEnumerator FlashCR ()
	{
		for (int i = 0; i < _flashables.Length; i++)
		{
			_flashables[i].SetWhite();
		}

		yield return new WaitForSeconds(duration);

		for (int i = 0; i < _flashables.Length; i++)
		{
			_flashables[i].SetRegular();
		}

		if (_onComplete != null) _onComplete();
	}

	public void Reset ()
	{
		StopCoroutine("FlashCR");
		// Clearing the callback and restoring the materials leaves the object as if no flash had
		// run.
		_onComplete = null;

		for (int i = 0; i < _flashables.Length; i++)
		{
			_flashables[i].SetRegular();
		}
	}
}

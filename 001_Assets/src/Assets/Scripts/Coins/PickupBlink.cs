/*
 * Makes a pickup's eye sprite blink. While enabled, a coroutine waits a random time drawn from
 * eyeIntervalRange, hides the eye for 0.16 seconds, shows it again and repeats.
 */
using UnityEngine;
using System.Collections;

public class PickupBlink : MonoBehaviour
{
	public Vector2 eyeIntervalRange;

	SpriteRenderer _sprtEye;

	void Awake()
	{
		_sprtEye = transform.FindChild("sprtEye").GetComponentInChildren<SpriteRenderer>();
	}

	void OnEnable()
	{
		_sprtEye.enabled = true;
		// Started by name so that OnDisable can stop it with the same string.
		StartCoroutine("EyeCR");
	}

	void OnDisable()
	{
		StopCoroutine("EyeCR");
	}

	public void HideEye()
	{
		_sprtEye.enabled = false;
	}

	IEnumerator EyeCR()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(eyeIntervalRange.x, eyeIntervalRange.y));
			_sprtEye.enabled = false;
			yield return new WaitForSeconds(0.16f);
			_sprtEye.enabled = true;
		}
	} 
}

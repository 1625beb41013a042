/*
 * Fires onToggle numSteps times, with waits moving linearly from timeRange.x toward timeRange.y,
 * then calls the optional StartTimer callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class ToggleTimer : MonoBehaviour 
{
	// Editor properties
	public Vector2 timeRange = new Vector2(0.2f, 0.08f);
	public int numSteps = 10;

	// States
	public float totalDuration { get; private set; }

	// AnimData
	List<float> _toggleDurations;
	Action _onComplete;

	public event Action onToggle = delegate {};

	void Awake() 
	{
		_toggleDurations = new List<float>();

		// Get toggle durations
		totalDuration = 0;
		float t = 0;
		// t runs from 0 to (n-1)/n, so y itself is never reached. The defaults give 0.2, 0.188 …
		// 0.092, with totalDuration 1.46 seconds.
		float d = 1f / numSteps;
		for(int i = 0; i < numSteps; i++) {
			float timeValue = Mathf.Lerp(timeRange.x, timeRange.y, t);
			_toggleDurations.Add(timeValue);
			t += d;
			totalDuration += timeValue;
		}
	}

	void OnEnable() 
    {
	}
	
	void OnDisable()
	{
		StopCoroutine("TimerCR");
	}

	public void StartTimer (Action onComplete = null) 
	{
		_onComplete = onComplete;
		StartCoroutine("TimerCR");
	}
	
	IEnumerator TimerCR() 
	{
		for(int i = 0; i < numSteps; i++) {
			onToggle();
			yield return new WaitForSeconds(_toggleDurations[i]);
		}

		// Runs only after the last wait; stopping the coroutine or disabling the component skips
		// it.
		if(_onComplete != null)
			_onComplete();
	}
}

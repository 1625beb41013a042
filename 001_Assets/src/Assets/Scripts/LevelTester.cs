/*
 * Debug panel drawn in OnGUI: Setup fires game cleanup then setup once, after which Start/Stop
 * buttons run or halt a coroutine that rebuilds the assigned zone.
 */
using UnityEngine;
using System.Collections;

public class LevelTester : MonoBehaviour 
{
	public Zone zone;
		
	private bool _isSetup;
	private bool _autoUpdate;
	
	void Start()
	{
	}

	void OnGUI()
	{
		if(!_isSetup) {
			if (GUILayout.Button("Setup")) {
				_isSetup = true;
				EventManager.FireGameCleanup();
				EventManager.FireGameSetup();
			}
		}
		if(_isSetup) {
			if(!_autoUpdate) {
				if (GUILayout.Button("Start AutoUpdate")) {
					_autoUpdate = true;
					StartCoroutine("RebuildCR");
				}
			}
			if(_autoUpdate) {
				if (GUILayout.Button("Stop AutoUpdate")) {
					_autoUpdate = false;
					StopCoroutine("RebuildCR");
				}

			}
		}
	}
	
	/// <summary>
	/// Loops until stopped by name, and the first rebuild comes 0.5 seconds after starting.
	/// </summary>
	IEnumerator RebuildCR() {
		while(true) {
			yield return new WaitForSeconds(0.5f);
			zone.DEBUG_Rebuild();
		}
	}
}

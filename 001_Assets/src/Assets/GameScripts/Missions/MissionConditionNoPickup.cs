/*
 * Completes once the player gains targetHeight of new maximum height without a jelly pickup in
 * between, because each pickup resets the progress to zero. The first time SessionData reports
 * height skipped by a shortcut, that amount is subtracted once.
 */
using UnityEngine;

public class MissionConditionNoPickup : MissionCondition
{
	public float targetHeight;
	
	private float _heightTraveled;
	private float _lastHeight;
	private bool _shortcutRemoved;
	
	#region implemented abstract members of MissionCondition
	
	public override void StartChecking()
	{
		EventManager.onJellyPickup += OnJellyPickup;
		SessionData.onHeightReached += OnCurrentMaxHeightChanged;
		_shortcutRemoved = false;
		_heightTraveled = 0;
		_lastHeight = 0;
		
		isValid = false;
	}
	
	public override void StopChecking()
	{
		EventManager.onJellyPickup -= OnJellyPickup;
		SessionData.onHeightReached -= OnCurrentMaxHeightChanged;
	}
	
	public override string GetText(bool showStatus)
	{
		string text = "go up "+ (int)targetHeight +"m without collecting stuff";
		int remaining = (int)(targetHeight - _heightTraveled);
		if (showStatus)
		{
			text += MissionCondition.ColorPrefix + "["+ remaining +"m to go][-]";
		}
		
		return text;
	}
	#endregion
	
	private void OnJellyPickup(int nPickup, Vector2 pos)
	{
		_heightTraveled = 0;
	}
	
	
	private void OnCurrentMaxHeightChanged(float height)
	{
		// Only the rise between successive max-height events counts. Example with target 50:
		// heights 0 then 30 add 30, a pickup resets the total to 0, and a later height of 60 adds
		// 30 more, giving 30.
		float increment = height - _lastHeight;
		
		_heightTraveled += increment;
		
		if (!_shortcutRemoved && Singleton<SessionData>.inst.heightSkippedWithShortcut > 0.0001f)
		{
			_heightTraveled -= Singleton<SessionData>.inst.heightSkippedWithShortcut;
			_shortcutRemoved = true;
		}
		
		if (_heightTraveled >= targetHeight)
		{
			isValid = true;
			StopChecking();
		}
		_lastHeight = height;
	}
	
}

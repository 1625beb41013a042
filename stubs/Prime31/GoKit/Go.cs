// Stand-in for GoKit's Go: the static tween API. Tweens live in a hidden GoKit MonoBehaviour (made by the
// first tween, and again after the world was reset) that ticks each running tween once a frame: in Update
// with Time.deltaTime (TimeScaleIndependentUpdate: Time.unscaledDeltaTime), in LateUpdate, or in
// FixedUpdate, as the tween's update type says. Tweens whose Unity target was destroyed are dropped.
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static GoUpdater _updater;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		var tween = new GoTween(target, duration, config);
		addTween(tween);
		return tween;
	}

	// Hands a tween to the updater as it is: a rewound (paused) tween waits for play().
	public static void addTween(AbstractGoTween tween)
	{
		if (tween.isDestroyed)
			return;
		if (_updater == null)
		{
			var go = new GameObject("GoKit");
			_updater = go.AddComponent<GoUpdater>();
			Object.DontDestroyOnLoad(go);
		}
		_updater.add(tween);
	}

	public static bool removeTween(AbstractGoTween tween)
	{
		return _updater != null && _updater.remove(tween);
	}

	// The tweens (running or paused) of this target. There are no tween chains or flows to look through.
	public static List<GoTween> tweensWithTarget(object target, bool traverseCollections = false)
	{
		var found = new List<GoTween>();
		if (_updater == null)
			return found;
		foreach (var tween in _updater.tweens)
		{
			var goTween = tween as GoTween;
			if (goTween != null && ReferenceEquals(goTween.target, target))
				found.Add(goTween);
		}
		return found;
	}

	public static void killAllTweensWithTarget(object target)
	{
		foreach (var tween in tweensWithTarget(target))
			tween.destroy();
	}
}

// The hidden object that ticks the tweens.
sealed class GoUpdater : MonoBehaviour
{
	readonly List<AbstractGoTween> _tweens = new List<AbstractGoTween>();

	internal List<AbstractGoTween> tweens
	{
		get { return _tweens; }
	}

	internal void add(AbstractGoTween tween)
	{
		if (!_tweens.Contains(tween))
			_tweens.Add(tween);
	}

	internal bool remove(AbstractGoTween tween)
	{
		return _tweens.Remove(tween);
	}

	void Update()
	{
		tick(GoUpdateType.Update, Time.deltaTime);
		tick(GoUpdateType.TimeScaleIndependentUpdate, Time.unscaledDeltaTime);
	}

	void LateUpdate()
	{
		tick(GoUpdateType.LateUpdate, Time.deltaTime);
	}

	void FixedUpdate()
	{
		tick(GoUpdateType.FixedUpdate, Time.deltaTime);
	}

	// Tweens added by a callback during this pass wait for the next one.
	void tick(GoUpdateType updateType, float deltaTime)
	{
		foreach (var tween in _tweens.ToArray())
		{
			if (tween.updateType != updateType || !_tweens.Contains(tween))
				continue;
			if (tween.targetIsGone)
				tween.destroy();
			else
				tween.tick(deltaTime);
		}
	}
}

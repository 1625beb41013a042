// Stand-in for GoKit's GoTweenConfig: the fluent description of a tween (what to change on the target, ease,
// iterations and loop type, delay, update type, callbacks) that GoTween copies when it is made.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a tween's description fluently: each setter returns the same config, and GoTween copies
/// its property templates when it is made. This stub offers only position, local position, scale,
/// shake and float, int and Color member properties, with eulerAngles internal, whereas GoKit's
/// public config also has public rotation, material color and eulerAngles tweens.
/// </summary>
public class GoTweenConfig
{
	internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal int iterations = 1;
	internal GoLoopType loopType = GoLoopType.RestartFromBeginning;
	internal float delay;
	internal GoUpdateType updateType = GoUpdateType.Update;
	internal Action<AbstractGoTween> onCompleteHandler;
	internal Action<AbstractGoTween> onIterationStartHandler;

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		return add(new GoTransformProperty("position", endValue, isRelative, t => t.position, (t, v) => t.position = v));
	}

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		return add(new GoTransformProperty("localPosition", endValue, isRelative, t => t.localPosition, (t, v) => t.localPosition = v));
	}

	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
	{
		return add(new GoTransformProperty("scale", endValue, isRelative, t => t.localScale, (t, v) => t.localScale = v));
	}

	// The world euler angles, interpolated component by component (used by Transform.eularAnglesTo).
	internal GoTweenConfig eulerAngles(Vector3 endValue, bool isRelative = false)
	{
		return add(new GoTransformProperty("eulerAngles", endValue, isRelative, t => t.eulerAngles, (t, v) => t.eulerAngles = v));
	}

	public GoTweenConfig shake(Vector3 shakeMagnitude, GoShakeType shakeType = GoShakeType.Position, int frameMod = 1)
	{
		return add(new GoShakeProperty(shakeMagnitude, shakeType, frameMod));
	}

	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		return add(new GoMemberProperty<float>(propertyName, endValue, isRelative, (a, b, t) => a + (b - a) * t, (a, b) => a + b));
	}

	public GoTweenConfig intProp(string propertyName, int endValue, bool isRelative = false)
	{
		return add(new GoMemberProperty<int>(propertyName, endValue, isRelative, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b));
	}

	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
	{
		return add(new GoMemberProperty<Color>(propertyName, endValue, isRelative, Color.LerpUnclamped, (a, b) => a + b));
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	// iterations: how many times the tween runs; -1 runs it forever.
	public GoTweenConfig setIterations(int iterations, GoLoopType loopType = GoLoopType.RestartFromBeginning)
	{
		this.iterations = iterations;
		this.loopType = loopType;
		return this;
	}

	public GoTweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public GoTweenConfig setUpdateType(GoUpdateType updateType)
	{
		this.updateType = updateType;
		return this;
	}

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		onCompleteHandler = onComplete;
		return this;
	}

	public GoTweenConfig onIterationStart(Action<AbstractGoTween> onIterationStart)
	{
		onIterationStartHandler = onIterationStart;
		return this;
	}

	GoTweenConfig add(GoTweenProperty property)
	{
		properties.Add(property);
		return this;
	}
}

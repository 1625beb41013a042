// Stand-in for GoKit's GoTween: a tween of one target, made from a GoTweenConfig. It eases the iteration's
// time with its easeType (which may be changed after the tween is made) and hands it to its properties.
using System.Collections.Generic;
using UnityEngine;

public class GoTween : AbstractGoTween
{
	readonly List<GoTweenProperty> _properties = new List<GoTweenProperty>();

	public object target { get; private set; }
	public GoEaseType easeType { get; set; }

	public GoTween(object target, float duration, GoTweenConfig config) : base(duration, config)
	{
		this.target = target;
		easeType = config.easeType;
		foreach (var template in config.properties)
		{
			var property = template.copy();
			property.prepare(target);
			_properties.Add(property);
		}
	}

	internal override bool targetIsGone
	{
		get
		{
			var unityObject = target as Object;
			return !ReferenceEquals(unityObject, null) && unityObject == null;
		}
	}

	internal override void onInit()
	{
		foreach (var property in _properties)
			property.init();
	}

	internal override void onApply(float linearTime)
	{
		float easedTime = GoEasing.ease(easeType, linearTime);
		foreach (var property in _properties)
			property.apply(easedTime, linearTime);
	}

	internal override void onFinish(float linearTime)
	{
		float easedTime = GoEasing.ease(easeType, linearTime);
		foreach (var property in _properties)
			property.finish(easedTime, linearTime);
	}

	internal override void onRewind()
	{
		foreach (var property in _properties)
			property.rewind();
	}
}

// Stand-in for GoKit's tween properties: what one tween changes on its target. Each takes its start value when
// the tween first runs (after its delay), then sets the target from the eased progress: transform vectors,
// a shake around the start value, and public float/int/Color properties or fields found by reflection.
using System;
using System.Reflection;
using UnityEngine;

abstract class GoTweenProperty
{
	// A config's properties are templates: each tween works on its own copies.
	internal GoTweenProperty copy()
	{
		return (GoTweenProperty)MemberwiseClone();
	}

	// Checks that the target has what this property changes (when the tween is made).
	internal abstract void prepare(object target);

	// Takes the start value (when the tween first runs).
	internal abstract void init();

	// easedTime: eased progress of the value; linearTime: time through the iteration, both 0..1 (eased may overshoot).
	internal abstract void apply(float easedTime, float linearTime);

	internal virtual void rewind()
	{
		apply(0f, 0f);
	}

	internal virtual void finish(float easedTime, float linearTime)
	{
		apply(easedTime, linearTime);
	}
}

sealed class GoTransformProperty : GoTweenProperty
{
	readonly string _kind;
	readonly Vector3 _endValue;
	readonly bool _isRelative;
	readonly Func<Transform, Vector3> _read;
	readonly Action<Transform, Vector3> _write;
	Transform _transform;
	Vector3 _start;
	Vector3 _end;

	internal GoTransformProperty(string kind, Vector3 endValue, bool isRelative, Func<Transform, Vector3> read, Action<Transform, Vector3> write)
	{
		_kind = kind;
		_endValue = endValue;
		_isRelative = isRelative;
		_read = read;
		_write = write;
	}

	internal override void prepare(object target)
	{
		_transform = GoTransformTarget.of(target, _kind);
	}

	internal override void init()
	{
		_start = _read(_transform);
		_end = _isRelative ? _start + _endValue : _endValue;
	}

	internal override void apply(float easedTime, float linearTime)
	{
		_write(_transform, Vector3.LerpUnclamped(_start, _end, easedTime));
	}
}

// Moves the local position, local scale or local euler angles by a random offset within the amount, smaller
// as the iteration goes on, a new offset every frameMod-th frame; back at the start value when done or rewound.
sealed class GoShakeProperty : GoTweenProperty
{
	static readonly System.Random _random = new System.Random();

	readonly Vector3 _amount;
	readonly GoShakeType _shakeType;
	readonly int _frameMod;
	Transform _transform;
	Vector3 _start;
	Vector3 _offset;
	int _frames;

	internal GoShakeProperty(Vector3 amount, GoShakeType shakeType, int frameMod)
	{
		_amount = amount;
		_shakeType = shakeType;
		_frameMod = Math.Max(1, frameMod);
	}

	internal override void prepare(object target)
	{
		_transform = GoTransformTarget.of(target, "shake");
	}

	internal override void init()
	{
		_start = read();
		_frames = 0;
	}

	internal override void apply(float easedTime, float linearTime)
	{
		if (_frames++ % _frameMod == 0)
			_offset = new Vector3(randomSigned() * _amount.x, randomSigned() * _amount.y, randomSigned() * _amount.z);
		write(_start + _offset * (1f - linearTime));
	}

	internal override void rewind()
	{
		write(_start);
	}

	internal override void finish(float easedTime, float linearTime)
	{
		write(_start);
	}

	static float randomSigned()
	{
		return (float)(_random.NextDouble() * 2.0 - 1.0);
	}

	Vector3 read()
	{
		switch (_shakeType)
		{
			case GoShakeType.Scale:
				return _transform.localScale;
			case GoShakeType.Eulers:
				return _transform.localEulerAngles;
			default:
				return _transform.localPosition;
		}
	}

	void write(Vector3 value)
	{
		switch (_shakeType)
		{
			case GoShakeType.Scale:
				_transform.localScale = value;
				break;
			case GoShakeType.Eulers:
				_transform.localEulerAngles = value;
				break;
			default:
				_transform.localPosition = value;
				break;
		}
	}
}

static class GoTransformTarget
{
	internal static Transform of(object target, string kind)
	{
		var transform = target as Transform;
		if (transform == null)
			throw new ArgumentException("GoKit: a " + kind + " tween needs a Transform target, not " + describe(target));
		return transform;
	}

	internal static string describe(object target)
	{
		return target == null ? "null" : target.GetType().Name;
	}
}

// A public property (readable and writable) or public field of the target, of type TValue.
sealed class GoMemberProperty<TValue> : GoTweenProperty
{
	readonly string _name;
	readonly TValue _endValue;
	readonly bool _isRelative;
	readonly Func<TValue, TValue, float, TValue> _lerp;
	readonly Func<TValue, TValue, TValue> _add;
	object _target;
	PropertyInfo _property;
	FieldInfo _field;
	TValue _start;
	TValue _end;

	internal GoMemberProperty(string name, TValue endValue, bool isRelative, Func<TValue, TValue, float, TValue> lerp, Func<TValue, TValue, TValue> add)
	{
		_name = name;
		_endValue = endValue;
		_isRelative = isRelative;
		_lerp = lerp;
		_add = add;
	}

	internal override void prepare(object target)
	{
		if (target == null)
			throw new ArgumentException("GoKit: cannot tween '" + _name + "' of a null target");
		_target = target;
		const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		for (var type = target.GetType(); type != null; type = type.BaseType)
		{
			var property = type.GetProperty(_name, flags);
			if (property != null && property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
			{
				if (property.PropertyType == typeof(TValue))
					_property = property;
				break;
			}
			var field = type.GetField(_name, flags);
			if (field != null)
			{
				if (field.FieldType == typeof(TValue) && !field.IsInitOnly)
					_field = field;
				break;
			}
		}
		if (_property == null && _field == null)
			throw new ArgumentException("GoKit: " + target.GetType().Name + " has no public " + typeof(TValue).Name + " property or field '" + _name + "' to tween");
	}

	internal override void init()
	{
		_start = get();
		_end = _isRelative ? _add(_start, _endValue) : _endValue;
	}

	internal override void apply(float easedTime, float linearTime)
	{
		set(_lerp(_start, _end, easedTime));
	}

	TValue get()
	{
		return (TValue)(_property != null ? _property.GetValue(_target) : _field.GetValue(_target));
	}

	void set(TValue value)
	{
		if (_property != null)
			_property.SetValue(_target, value);
		else
			_field.SetValue(_target, value);
	}
}

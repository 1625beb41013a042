// Stands in for UnityEngine.AnimationCurve and Keyframe: keys sorted by time, Evaluate interpolates between
// neighbouring keys with cubic Hermite segments from the key tangents and holds the end values outside the keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps keys sorted by time and evaluates a cubic Hermite segment between neighbouring keys.
	/// Outside the keys it always holds the end values, like Unity's default wrap mode, but it has
	/// no preWrapMode, postWrapMode or key weights.
	/// </summary>
	public struct Keyframe
	{
		private float _time;
		private float _value;
		private float _inTangent;
		private float _outTangent;

		public Keyframe(float time, float value)
		{
			_time = time;
			_value = value;
			_inTangent = 0f;
			_outTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			_time = time;
			_value = value;
			_inTangent = inTangent;
			_outTangent = outTangent;
		}

		public float time { get { return _time; } set { _time = value; } }
		public float value { get { return _value; } set { _value = value; } }
		public float inTangent { get { return _inTangent; } set { _inTangent = value; } }
		public float outTangent { get { return _outTangent; } set { _outTangent = value; } }
	}

	public class AnimationCurve
	{
		private readonly List<Keyframe> _keys = new List<Keyframe>();

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}

		public Keyframe[] keys
		{
			get { return _keys.ToArray(); }
			set
			{
				_keys.Clear();
				if (value != null)
				{
					_keys.AddRange(value);
				}
				_keys.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return _keys.Count; } }

		public Keyframe this[int index] { get { return _keys[index]; } }

		public int AddKey(float time, float value)
		{
			return AddKey(new Keyframe(time, value));
		}

		// Returns the new key's index, or -1 when a key already sits at that time.
		public int AddKey(Keyframe key)
		{
			int index = 0;
			while (index < _keys.Count && _keys[index].time < key.time)
			{
				index++;
			}
			if (index < _keys.Count && _keys[index].time == key.time)
			{
				return -1;
			}
			_keys.Insert(index, key);
			return index;
		}

		public float Evaluate(float time)
		{
			int count = _keys.Count;
			if (count == 0)
			{
				return 0f;
			}
			if (time <= _keys[0].time)
			{
				return _keys[0].value;
			}
			if (time >= _keys[count - 1].time)
			{
				return _keys[count - 1].value;
			}
			int i = 1;
			while (_keys[i].time < time)
			{
				i++;
			}
			Keyframe k0 = _keys[i - 1];
			Keyframe k1 = _keys[i];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k1.value;
			}
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				// a stepped key holds its value until the next key
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
		}
	}
}

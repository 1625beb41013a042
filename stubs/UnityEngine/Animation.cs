// Stand-in for Unity's legacy Animation (with AnimationState and AnimationClip) and the Mecanim Animator, as
// plain holders (nothing is posed). The host adds clips by name; a played state runs on the game clock
// (Time.time times its speed) and a clip that neither loops nor clamps stops at its end. Both components
// remember what they were asked to play. Each frame the engine's animation step plays an Animation's default
// clip when it is enabled with playAutomatically, stops it when it is disabled, and sends a clip's events as the
// playing state passes them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationEvent
	{
		// In seconds from the clip's start.
		public float time { get; set; }

		// The method the event calls on the animated GameObject.
		public string functionName { get; set; }
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip()
		{
		}

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		// In seconds.
		public float length { get; set; }

		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			events.Add(evt);
		}
	}

	public class AnimationState
	{
		readonly Animation _animation;
		bool _enabled;
		float _time;
		float _stamp;
		float _speed = 1f;
		float _sent;

		internal AnimationState(Animation animation, AnimationClip clip, string name)
		{
			_animation = animation;
			this.clip = clip;
			this.name = name;
			wrapMode = clip.wrapMode;
		}

		public AnimationClip clip { get; private set; }

		public string name { get; set; }

		public float length { get { return clip.length; } }

		public float weight { get; set; } = 1f;

		public WrapMode wrapMode { get; set; }

		public float speed
		{
			get { return _speed; }
			set
			{
				Rebase();
				_speed = value;
			}
		}

		public bool enabled
		{
			get
			{
				CheckEnd();
				return _enabled;
			}
			set
			{
				Rebase();
				_enabled = value;
			}
		}

		public float time
		{
			get
			{
				CheckEnd();
				return Current();
			}
			set
			{
				_time = _sent = value;
				_stamp = Time.time;
			}
		}

		// Sends the clip's events that the state passed since the last step, on each loop.
		internal void SendEvents(GameObject receiver)
		{
			if (!_enabled)
				return;
			float now = Current();
			bool loops = Mode() == WrapMode.Loop && length > 0f;
			foreach (var e in clip.events)
				for (float t = e.time + (loops ? Mathf.Floor(_sent / length) * length : 0f); t <= now; t += length)
				{
					if (t > _sent)
						receiver.SendMessage(e.functionName);
					if (!loops)
						break;
				}
			_sent = now;
		}

		internal void Start()
		{
			_enabled = true;
			_stamp = Time.time;
		}

		internal void Halt()
		{
			_enabled = false;
			_time = 0f;
		}

		float Current()
		{
			return _enabled ? _time + (Time.time - _stamp) * _speed : _time;
		}

		void Rebase()
		{
			_time = Current();
			_stamp = Time.time;
		}

		WrapMode Mode()
		{
			return wrapMode != WrapMode.Default ? wrapMode : _animation.wrapMode;
		}

		// Once (and Default) clips stop and rewind at their end; Loop, PingPong and ClampForever keep playing.
		void CheckEnd()
		{
			var mode = Mode();
			if (_enabled && (mode == WrapMode.Default || mode == WrapMode.Once) && (_speed >= 0f ? Current() >= length : Current() <= 0f))
				Halt();
		}
	}

	public class Animation : Behaviour
	{
		List<AnimationClip> _clips = new List<AnimationClip>();
		List<string> _clipNames = new List<string>();
		readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		readonly List<string> _played = new List<string>();
		bool _wasOn;

		// The default clip, played by Play().
		public AnimationClip clip { get; set; }

		// Plays the default clip whenever the component is enabled (off unless the scene sets it).
		public bool playAutomatically { get; set; }

		public WrapMode wrapMode { get; set; }

		// The names of the clips this component was asked to play, in order.
		public IList<string> playedClips
		{
			get { return _played.AsReadOnly(); }
		}

		public AnimationState this[string name]
		{
			get
			{
				SyncStates();
				AnimationState state;
				return name != null && _states.TryGetValue(name, out state) ? state : null;
			}
		}

		public bool isPlaying
		{
			get
			{
				SyncStates();
				foreach (var state in _states.Values)
					if (state.enabled)
						return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			int index = _clipNames.IndexOf(newName);
			if (index >= 0)
			{
				_clips[index] = clip;
				_states.Remove(newName);
			}
			else
			{
				_clips.Add(clip);
				_clipNames.Add(newName);
			}
		}

		public AnimationClip GetClip(string name)
		{
			int index = _clipNames.IndexOf(name);
			return index >= 0 ? _clips[index] : null;
		}

		// Plays the default clip (added under its own name if it is not among the clips yet).
		public bool Play()
		{
			if (clip == null)
				return false;
			int index = _clips.IndexOf(clip);
			if (index < 0)
			{
				AddClip(clip, clip.name);
				index = _clips.IndexOf(clip);
			}
			return Play(_clipNames[index]);
		}

		// Stops the other states and plays this one from its start (a state already playing goes on).
		public bool Play(string animation)
		{
			var state = this[animation];
			if (state == null)
				return false;
			foreach (var other in _states.Values)
				if (other != state)
					other.Halt();
			if (!state.enabled)
			{
				state.time = 0f;
				state.Start();
			}
			_played.Add(animation);
			return true;
		}

		public void Stop()
		{
			SyncStates();
			foreach (var state in _states.Values)
				state.Halt();
		}

		public void Stop(string name)
		{
			var state = this[name];
			if (state != null)
				state.Halt();
		}

		// The engine's animation step, after Update.
		internal void Step()
		{
			bool on = isActiveAndEnabled;
			if (on && !_wasOn && playAutomatically)
				Play();
			else if (!on && _wasOn)
				Stop();
			_wasOn = on;
			if (!on)
				return;
			SyncStates();
			foreach (var state in _states.Values.ToArray())
				state.SendEvents(gameObject);
		}

		// States belong to this component (clones get their own), made from the clips it holds.
		void SyncStates()
		{
			for (int i = 0; i < _clips.Count; i++)
				if (_clips[i] != null && !_states.ContainsKey(_clipNames[i]))
					_states[_clipNames[i]] = new AnimationState(this, _clips[i], _clipNames[i]);
		}
	}

	public class Animator : Behaviour
	{
		readonly List<string> _played = new List<string>();

		public float speed { get; set; } = 1f;

		// The names of the states this component was asked to play, in order.
		public IList<string> playedStates
		{
			get { return _played.AsReadOnly(); }
		}

		public void Play(string stateName)
		{
			Play(stateName, -1, float.NegativeInfinity);
		}

		public void Play(string stateName, int layer)
		{
			Play(stateName, layer, float.NegativeInfinity);
		}

		/// <summary>
		/// Only records the name: the layer and normalized time are ignored and no state changes,
		/// unlike Unity, where the Animator moves to that state.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			_played.Add(stateName);
		}
	}
}

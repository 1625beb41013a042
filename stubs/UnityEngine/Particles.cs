// Stand-in for Unity's Shuriken ParticleSystem and its ParticleSystemRenderer, as plain holders (nothing is
// drawn). A system keeps its settings and its play state on its own clock (game time times playbackSpeed,
// running unless paused); particleCount counts the particles still alive: those from Emit(n) younger than
// startLifetime, plus emissionRate times the part of the last lifetime during which it was emitting.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
		struct Burst
		{
			public float at;
			public int count;
		}

		// The system's clock (seconds, game time times playbackSpeed) runs unless the system is paused, so
		// particles keep ageing after Stop. Emission runs from _emitStart to _emitEnd on that clock.
		List<Burst> _bursts = new List<Burst>();
		bool _playing;
		bool _paused;
		float _clock;
		float _stamp;
		float _playbackSpeed = 1f;
		float _emitStart = float.NaN;
		float _emitEnd = float.NaN;
		float _clearedAt = float.NegativeInfinity;

		public float startLifetime { get; set; } = 5f;

		public float startSize { get; set; } = 1f;

		public float emissionRate { get; set; } = 10f;

		public bool enableEmission { get; set; } = true;

		public bool loop { get; set; } = true;

		public float duration { get; set; } = 5f;

		public float playbackSpeed
		{
			get { return _playbackSpeed; }
			set
			{
				Rebase();
				_playbackSpeed = value;
			}
		}

		// The renderer that Unity adds along with the system (made here on first use if the host did not).
		public new Renderer renderer
		{
			get
			{
				var r = GetComponent<Renderer>();
				return r != null ? r : gameObject.AddComponent<ParticleSystemRenderer>();
			}
		}

		// Seconds since the system started playing.
		public float time
		{
			get { return float.IsNaN(_emitStart) ? 0f : Clock() - _emitStart; }
		}

		// A system that does not loop plays until its last particles die.
		public bool isPlaying
		{
			get { return _playing && !_paused && (loop || Clock() < _emitEnd + startLifetime); }
		}

		public int particleCount
		{
			get
			{
				float now = Clock();
				float from = Math.Max(now - startLifetime, _clearedAt);
				int count = 0;
				foreach (var burst in _bursts)
					if (now - burst.at < startLifetime)
						count += burst.count;
				if (!float.IsNaN(_emitStart) && enableEmission && emissionRate > 0f)
				{
					float emitting = Math.Min(now, _emitEnd) - Math.Max(_emitStart, from);
					if (emitting > 0f)
						count += (int)(emissionRate * emitting);
				}
				return count;
			}
		}

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			ForEach(withChildren, ps => ps.PlayOne());
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			ForEach(withChildren, ps => ps.StopOne());
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			ForEach(withChildren, ps => ps.PauseOne());
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			ForEach(withChildren, ps => ps.ClearOne());
		}

		public void Emit(int count)
		{
			if (count > 0)
				_bursts.Add(new Burst { at = Clock(), count = count });
		}

		public void Simulate(float t)
		{
			Simulate(t, true, true);
		}

		public void Simulate(float t, bool withChildren)
		{
			Simulate(t, withChildren, true);
		}

		// Runs the system forward by t seconds and leaves it paused, as Unity does.
		public void Simulate(float t, bool withChildren, bool restart)
		{
			ForEach(withChildren, ps => ps.SimulateOne(t, restart));
		}

		float Clock()
		{
			return _paused ? _clock : _clock + (Time.time - _stamp) * _playbackSpeed;
		}

		void Rebase()
		{
			_clock = Clock();
			_stamp = Time.time;
		}

		void ForEach(bool withChildren, Action<ParticleSystem> action)
		{
			action(this);
			if (!withChildren)
				return;
			foreach (var child in GetComponentsInChildren<ParticleSystem>())
				if (child != this)
					action(child);
		}

		void StartEmitting()
		{
			_emitStart = Clock();
			_emitEnd = loop ? float.PositiveInfinity : _emitStart + duration;
			_playing = true;
		}

		void PlayOne()
		{
			if (_paused)
			{
				Rebase();
				_paused = false;
				return;
			}
			if (!isPlaying)
				StartEmitting();
		}

		void StopOne()
		{
			Rebase();
			_paused = false;
			_playing = false;
			if (!float.IsNaN(_emitEnd))
				_emitEnd = Math.Min(_emitEnd, _clock);
		}

		void PauseOne()
		{
			if (!_playing || _paused)
				return;
			Rebase();
			_paused = true;
		}

		void ClearOne()
		{
			_bursts.Clear();
			_clearedAt = Clock();
		}

		void SimulateOne(float t, bool restart)
		{
			Rebase();
			_paused = true;
			if (restart || !_playing)
			{
				ClearOne();
				StartEmitting();
			}
			_clock += t;
		}
	}
}

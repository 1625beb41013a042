// Stand-in for Unity's audio: AudioClip and AudioSource, as plain holders (no sound is made). A source keeps
// its play state and position on the game clock (Time.time, times pitch; a clip that does not loop ends
// after its length) and remembers every clip it was asked to play. AudioListener.volume is the master volume.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		int _samples;
		int _channels = 1;
		int _frequency = 44100;

		AudioClip()
		{
		}

		// A silent clip of lengthSamples samples per channel at frequency Hz.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			var clip = new AudioClip();
			clip.name = name;
			clip._samples = lengthSamples;
			clip._channels = channels;
			clip._frequency = frequency;
			return clip;
		}

		// Unity 4 form, with the 3D flag.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}

		public int samples { get { return _samples; } }
		public int channels { get { return _channels; } }
		public int frequency { get { return _frequency; } }

		// In seconds.
		public float length { get { return _frequency > 0 ? (float)_samples / _frequency : 0f; } }
	}

	public class AudioSource : Behaviour
	{
		readonly List<AudioClip> _played = new List<AudioClip>();
		bool _playing;
		bool _paused;
		float _time;
		float _stamp;
		float _pitch = 1f;

		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public bool loop { get; set; }

		public bool playOnAwake { get; set; } = true;

		public float pitch
		{
			get { return _pitch; }
			set
			{
				Rebase();
				_pitch = value;
			}
		}

		// Every clip this source was asked to play (Play and PlayOneShot), in order.
		public IList<AudioClip> playedClips
		{
			get { return _played.AsReadOnly(); }
		}

		public bool isPlaying
		{
			get
			{
				CheckEnd();
				return _playing && !_paused;
			}
		}

		// Position in the clip, in seconds.
		public float time
		{
			get
			{
				CheckEnd();
				return Current();
			}
			set
			{
				_time = value;
				_stamp = Time.time;
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			if (!_paused)
				_time = 0f;
			_playing = true;
			_paused = false;
			_stamp = Time.time;
			_played.Add(clip);
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_time = 0f;
		}

		public void Pause()
		{
			if (!_playing || _paused)
				return;
			_time = Current();
			_paused = true;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
				_played.Add(clip);
		}

		float Current()
		{
			if (!_playing || _paused)
				return _time;
			float t = _time + (Time.time - _stamp) * _pitch;
			float length = clip != null ? clip.length : 0f;
			if (loop && length > 0f)
				t %= length;
			return t;
		}

		void Rebase()
		{
			if (_playing && !_paused)
			{
				_time = Current();
				_stamp = Time.time;
			}
		}

		// A clip that does not loop ends after its length.
		void CheckEnd()
		{
			if (_playing && !_paused && !loop && clip != null && Current() >= clip.length)
				Stop();
		}
	}

	public class AudioListener : Behaviour
	{
		// The master volume of all sound, 0..1.
		public static float volume { get; set; } = 1f;

		internal static void Reset()
		{
			volume = 1f;
		}
	}
}

// Stand-in for Prime31's SoundKit, a plain audio device: nothing is heard. SoundKit.instance is the scene's
// SoundKit, or a hidden one made on first use (again after the world was reset). Each play returns an
// SKSound that plays for its clip's length (divided by the pitch; for ever when looped) in real time, which
// fadeOutAndStop turns down to silence before it stops. playedSounds remembers every sound played.
using System.Collections.Generic;
using UnityEngine;

public class SoundKit : MonoBehaviour
{
	static SoundKit _instance;

	public readonly List<SKSound> playedSounds = new List<SKSound>();
	readonly List<SKSound> _playing = new List<SKSound>();

	public static SoundKit instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<SoundKit>();
			if (_instance == null)
			{
				var go = new GameObject("SoundKit");
				_instance = go.AddComponent<SoundKit>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}

	// The sounds played that have not ended yet.
	public List<SKSound> playingSounds
	{
		get { return _playing.FindAll(sound => sound.isPlaying); }
	}

	void Awake()
	{
		if (_instance == null)
			_instance = this;
	}

	public SKSound playSound(AudioClip audioClip)
	{
		return play(audioClip, 1f, 1f, false);
	}

	public SKSound playSound(AudioClip audioClip, float volume)
	{
		return play(audioClip, volume, 1f, false);
	}

	public SKSound playSound(AudioClip audioClip, float volume, float pitch)
	{
		return play(audioClip, volume, pitch, false);
	}

	public SKSound playPitchedSound(AudioClip audioClip, float pitch)
	{
		return play(audioClip, 1f, pitch, false);
	}

	public SKSound playSoundLooped(AudioClip audioClip)
	{
		return play(audioClip, 1f, 1f, true);
	}

	SKSound play(AudioClip audioClip, float volume, float pitch, bool loop)
	{
		var sound = new SKSound(audioClip, volume, pitch, loop);
		playedSounds.Add(sound);
		_playing.Add(sound);
		return sound;
	}

	// Sounds are not slowed by Time.timeScale, so they run on unscaled time.
	void Update()
	{
		float deltaTime = Time.unscaledDeltaTime;
		foreach (var sound in _playing.ToArray())
		{
			if (sound.isPlaying)
				sound.advance(deltaTime);
			if (!sound.isPlaying)
				_playing.Remove(sound);
		}
	}

	public class SKSound
	{
		float _playedTime;
		float _fadeDuration;
		float _fadeElapsed;
		float _fadeStartVolume;

		internal SKSound(AudioClip clip, float volume, float pitch, bool loop)
		{
			this.clip = clip;
			this.volume = volume;
			this.pitch = pitch;
			this.loop = loop;
			isPlaying = true;
		}

		public AudioClip clip { get; private set; }
		public float volume { get; set; }
		public float pitch { get; set; }
		public bool loop { get; private set; }
		public bool isPlaying { get; private set; }

		public void stop()
		{
			isPlaying = false;
			_fadeDuration = 0f;
		}

		public void fadeOutAndStop(float duration)
		{
			if (!isPlaying)
				return;
			if (duration <= 0f)
			{
				stop();
				return;
			}
			_fadeDuration = duration;
			_fadeElapsed = 0f;
			_fadeStartVolume = volume;
		}

		internal void advance(float deltaTime)
		{
			_playedTime += deltaTime;
			if (_fadeDuration > 0f)
			{
				_fadeElapsed += deltaTime;
				volume = _fadeStartVolume * Mathf.Max(0f, 1f - _fadeElapsed / _fadeDuration);
				if (_fadeElapsed >= _fadeDuration)
				{
					stop();
					return;
				}
			}
			float length = clip != null ? clip.length : 0f;
			if (!loop && _playedTime * Mathf.Abs(pitch) >= length)
				stop();
		}
	}
}

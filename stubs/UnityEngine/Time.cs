// Stand-in for UnityEngine.Time: the clock the EngineLoop advances each frame; deltaTime is scaled by
// timeScale and reads fixedDeltaTime inside FixedUpdate, as in Unity.
namespace UnityEngine
{
	public static class Time
	{
		static float _deltaTime;
		static float _unscaledDeltaTime;
		static float _time;
		static float _fixedTime;
		static float _realtime;
		static bool _inFixedStep;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static int frameCount { get; private set; }

		public static float deltaTime
		{
			get { return _inFixedStep ? fixedDeltaTime : _deltaTime; }
		}

		public static float unscaledDeltaTime
		{
			get { return _unscaledDeltaTime; }
		}

		public static float time
		{
			get { return _inFixedStep ? _fixedTime : _time; }
		}

		public static float realtimeSinceStartup
		{
			get { return _realtime; }
		}

		internal static void BeginFrame(float unscaledDeltaTime)
		{
			frameCount++;
			_unscaledDeltaTime = unscaledDeltaTime;
			_deltaTime = unscaledDeltaTime * timeScale;
			_time += _deltaTime;
			_realtime += unscaledDeltaTime;
		}

		// True while another fixed step is due before the frame's time.
		internal static bool NextFixedStep()
		{
			if (_fixedTime + fixedDeltaTime > _time + 1e-5f)
				return false;
			_fixedTime += fixedDeltaTime;
			_inFixedStep = true;
			return true;
		}

		internal static void EndFixedSteps()
		{
			_inFixedStep = false;
		}

		internal static void Reset()
		{
			frameCount = 0;
			_deltaTime = _unscaledDeltaTime = _time = _fixedTime = _realtime = 0f;
			_inFixedStep = false;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}

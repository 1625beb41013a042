// Stand-in for Prime31's JobManager: Job.make runs an IEnumerator as a coroutine on a hidden JobManager
// MonoBehaviour (made on first use, and again after the world was reset). A job steps through nested
// IEnumerators itself, so kill and pause take effect at its next step, however deep it is.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class Job
{
	readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();
	readonly JobManager _manager;
	readonly Coroutine _coroutine;
	bool _running;
	bool _paused;

	Job(IEnumerator coroutine)
	{
		_routines.Push(coroutine);
		_running = true;
		_manager = JobManager.instance;
		_coroutine = _manager.StartCoroutine(run());
	}

	public static Job make(IEnumerator coroutine)
	{
		return new Job(coroutine);
	}

	// False once the job has finished, was killed or its manager was destroyed.
	public bool running
	{
		get { return _running && _manager != null; }
	}

	public bool paused
	{
		get { return _paused; }
	}

	public void kill()
	{
		_running = false;
		if (_manager != null && _coroutine != null)
			_manager.StopCoroutine(_coroutine);
	}

	public void pause()
	{
		_paused = true;
	}

	IEnumerator run()
	{
		while (_running)
		{
			if (_paused)
			{
				yield return null;
				continue;
			}

			var routine = _routines.Peek();
			if (!routine.MoveNext())
			{
				_routines.Pop();
				if (_routines.Count == 0)
					break;
				continue;
			}

			var nested = routine.Current as IEnumerator;
			if (nested != null)
			{
				_routines.Push(nested);
				continue;
			}
			yield return routine.Current;
		}
		_running = false;
	}
}

// The hidden object whose coroutines are the jobs.
sealed class JobManager : MonoBehaviour
{
	static JobManager _instance;

	internal static JobManager instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject("JobManager");
				_instance = go.AddComponent<JobManager>();
				DontDestroyOnLoad(go);
			}
			return _instance;
		}
	}
}

// Stand-in for Unity's coroutine scheduler: a coroutine runs to its first yield at once, then resumes after
// `yield return null` (next frame), WaitForSeconds (scaled time), WaitForFixedUpdate, WaitForEndOfFrame or a
// nested IEnumerator/Coroutine; it ends when its GameObject is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			Frame,
			Seconds,
			Fixed,
			EndOfFrame,
			Child
		}

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal Wait wait;
		internal int yieldFrame;
		internal float resumeTime;
		internal Coroutine child;
	}

	internal static class Coroutines
	{
		static readonly List<Coroutine> _running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				// Unity returns null here after the log. This stub returns a Coroutine already
				// marked done.
				c.done = true;
				return c;
			}
			_running.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var c in _running.ToArray())
				if (c.owner == owner && match(c))
					Finish(c);
		}

		internal static void StopInactive()
		{
			foreach (var c in _running.ToArray())
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
					Finish(c);
		}

		internal static void Clear()
		{
			_running.Clear();
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			_running.Remove(c);
		}

		static void Step(Coroutine c)
		{
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Finish(c);
				// Unity logs an exception thrown inside a coroutine and ends that coroutine. Here
				// Report throws it again unless EngineLoop.rethrowExceptions is false.
				EngineLoop.Report(e);
				return;
			}
			if (c.done)
				return;
			if (!more)
			{
				Finish(c);
				return;
			}
			var current = c.routine.Current;
			c.yieldFrame = Time.frameCount;
			if (current is WaitForSeconds)
			{
				c.wait = Coroutine.Wait.Seconds;
				c.resumeTime = Time.time + ((WaitForSeconds)current).seconds;
			}
			else if (current is WaitForFixedUpdate)
				c.wait = Coroutine.Wait.Fixed;
			else if (current is WaitForEndOfFrame)
				c.wait = Coroutine.Wait.EndOfFrame;
			else if (current is Coroutine)
			{
				c.wait = Coroutine.Wait.Child;
				c.child = (Coroutine)current;
			}
			else if (current is IEnumerator)
			{
				c.wait = Coroutine.Wait.Child;
				c.child = Start(c.owner, (IEnumerator)current, null);
			}
			else
				c.wait = Coroutine.Wait.Frame;
		}

		// Resumes the coroutines waiting for this phase of the frame.
		internal static void Run(Coroutine.Wait phase)
		{
			foreach (var c in _running.ToArray())
			{
				if (c.done || !Ready(c, phase))
					continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
				{
					Finish(c);
					continue;
				}
				Step(c);
			}
		}

		static bool Ready(Coroutine c, Coroutine.Wait phase)
		{
			switch (c.wait)
			{
				case Coroutine.Wait.Frame:
					return phase == Coroutine.Wait.Frame && Time.frameCount > c.yieldFrame;
				case Coroutine.Wait.Seconds:
					return phase == Coroutine.Wait.Frame && Time.frameCount > c.yieldFrame && Time.time >= c.resumeTime;
				case Coroutine.Wait.Child:
					return phase == Coroutine.Wait.Frame && c.child.done;
				default:
					return c.wait == phase;
			}
		}
	}
}

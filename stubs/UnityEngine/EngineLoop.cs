// Not a Unity API: the engine's own loop, the host's part. RunFrame runs one frame as Unity does (fixed steps
// with FixedUpdate and the physics step, pending Start calls, Update, coroutines, the animation step,
// LateUpdate, OnGUI, end of frame, deferred destroys); ResetWorld clears every object for a fresh test. It also
// delivers the lifecycle messages (Awake, OnEnable, OnDisable, OnDestroy...) found by reflection on the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal static readonly List<GameObject> gameObjects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		static readonly List<KeyValuePair<Object, float>> _pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> _methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		// Unity logs an exception thrown by a script and goes on; tests want it thrown (the default).
		public static bool rethrowExceptions = true;

		public static void RunFrame()
		{
			RunFrame(1f / 60f);
		}

		public static void RunFrame(float deltaTime)
		{
			Run(() => Frame(deltaTime));
		}

		// Runs the host's call to the game as Unity's main thread would: a task continuation the scripts make
		// (ContinueWith) runs at once on this thread, not later on a pool thread.
		public static void Run(Action action)
		{
			var task = new Task(action);
			task.RunSynchronously(MainThread.scheduler);
			task.GetAwaiter().GetResult();
		}

		sealed class MainThread : TaskScheduler
		{
			internal static readonly MainThread scheduler = new MainThread();

			protected override void QueueTask(Task task)
			{
				TryExecuteTask(task);
			}

			protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
			{
				return TryExecuteTask(task);
			}

			protected override IEnumerable<Task> GetScheduledTasks()
			{
				return new Task[0];
			}
		}

		static void Frame(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			while (Time.NextFixedStep())
			{
				ForEachStarted("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
				Physics.Step(Time.fixedDeltaTime);
				Coroutines.Run(Coroutine.Wait.Fixed);
			}
			Time.EndFixedSteps();
			RunPendingStarts();
			ForEachStarted("Update");
			Coroutines.Run(Coroutine.Wait.Frame);
			foreach (var animation in components.OfType<Animation>().ToArray())
				animation.Step();
			ForEachStarted("LateUpdate");
			ForEachStarted("OnGUI");
			Coroutines.Run(Coroutine.Wait.EndOfFrame);
			RunDestroys();
			Input.EndFrame();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
				RunFrame();
		}

		public static void RunSeconds(float seconds)
		{
			for (float t = 0f; t < seconds; t += 1f / 60f)
				RunFrame();
		}

		internal static bool loading;

		// Unity's scene load: every object the build makes exists before any of them gets Awake/OnEnable.
		public static void LoadScene(Action build)
		{
			int first = gameObjects.Count;
			loading = true;
			try
			{
				build();
			}
			finally
			{
				loading = false;
			}
			var loaded = gameObjects.Skip(first).ToArray();
			foreach (var go in loaded)
				go._constructing = false;
			foreach (var go in loaded)
				if (!go._destroyed && go.activeInHierarchy)
					foreach (var c in go._components.ToArray())
						AwakeAndEnable(c);
		}

		// A prefab: an asset that Instantiate copies; it is not in the scene, so it never wakes or updates.
		public static GameObject MakePrefab(GameObject go)
		{
			go._isPrefab = true;
			return go;
		}

		public static void ResetWorld()
		{
			// A script's OnDisable/OnDestroy may make new objects: destroy until none is left.
			for (int pass = 0; pass < 3 && gameObjects.Count > 0; pass++)
				foreach (var go in gameObjects.ToArray())
					if (!go._destroyed && go.transform.parent == null)
					{
						try
						{
							DestroyNow(go);
						}
						catch (Exception e)
						{
							Debug.LogException(e);
						}
					}
			foreach (var go in gameObjects)
				go._destroyed = true;
			gameObjects.Clear();
			components.Clear();
			_pendingDestroys.Clear();
			Coroutines.Clear();
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			PlayerPrefs.Reset();
			Application.Reset();
			Physics2D.Reset();
			Physics.Reset();
			GUI.Reset();
			AudioListener.Reset();
		}

		static void RunPendingStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = components.OfType<MonoBehaviour>().Where(mb => !mb._started && mb._awoken && mb.isActiveAndEnabled).ToArray();
				if (pending.Length == 0)
					return;
				foreach (var mb in pending)
				{
					if (mb._started || !mb.isActiveAndEnabled)
						continue;
					mb._started = true;
					Invoke(mb, "Start", null);
				}
			}
		}

		static void ForEachStarted(string message)
		{
			foreach (var c in components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null && mb._started && !mb._destroyed && mb.isActiveAndEnabled && Find(mb.GetType(), message) != null)
					Invoke(mb, message, null);
			}
		}

		internal static void Report(Exception e)
		{
			if (rethrowExceptions)
				ExceptionDispatchInfo.Capture(e).Throw();
			Debug.LogException(e);
		}

		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!_methods.TryGetValue(type, out byName))
				_methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo method;
			if (byName.TryGetValue(name, out method))
				return method;
			for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return byName[name] = method;
		}

		// Calls a script's method by name (with the argument when it takes one); false when it has none.
		internal static bool Invoke(MonoBehaviour mb, string name, object arg)
		{
			var method = Find(mb.GetType(), name);
			if (method == null)
				return false;
			var result = Call(mb, method, arg);
			var routine = result as IEnumerator;
			if (routine != null && mb.gameObject.activeInHierarchy)
				mb.StartCoroutine(routine);
			return true;
		}

		internal static object Call(MonoBehaviour mb, string name, object arg)
		{
			var method = Find(mb.GetType(), name);
			if (method == null)
				throw new MissingMethodException(mb.GetType().Name, name);
			return Call(mb, method, arg);
		}

		static object Call(MonoBehaviour mb, MethodInfo method, object arg)
		{
			try
			{
				return method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
				return null;
			}
		}

		internal static void AwakeAndEnable(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb._destroyed)
				return;
			if (!mb._awoken)
			{
				mb._awoken = true;
				Invoke(mb, "Awake", null);
			}
			if (mb.enabled && !mb._enableSent && !mb._destroyed && mb.gameObject.activeInHierarchy)
			{
				mb._enableSent = true;
				Invoke(mb, "OnEnable", null);
			}
		}

		internal static void Disable(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || !mb._enableSent)
				return;
			mb._enableSent = false;
			Invoke(mb, "OnDisable", null);
		}

		// The active state of a GameObject and its descendants, taken before a change.
		internal static List<KeyValuePair<GameObject, bool>> ActiveStates(GameObject root)
		{
			var states = new List<KeyValuePair<GameObject, bool>>();
			AddStates(root, states);
			return states;
		}

		static void AddStates(GameObject go, List<KeyValuePair<GameObject, bool>> states)
		{
			states.Add(new KeyValuePair<GameObject, bool>(go, go.activeInHierarchy));
			foreach (Transform child in go.transform)
				AddStates(child.gameObject, states);
		}

		// Sends Awake/OnEnable to what became active and OnDisable to what became inactive.
		internal static void ApplyActivation(List<KeyValuePair<GameObject, bool>> before)
		{
			bool deactivated = false;
			foreach (var pair in before)
			{
				var go = pair.Key;
				if (go._destroyed)
					continue;
				bool now = go.activeInHierarchy;
				if (now == pair.Value)
					continue;
				foreach (var c in go._components.ToArray())
				{
					if (now)
						AwakeAndEnable(c);
					else
						Disable(c);
				}
				deactivated |= !now;
			}
			if (deactivated)
				Coroutines.StopInactive();
		}

		internal static void ActivateNew(GameObject root)
		{
			var states = ActiveStates(root);
			foreach (var pair in states)
				pair.Key._constructing = false;
			foreach (var pair in states)
				if (pair.Key.activeInHierarchy)
					foreach (var c in pair.Key._components.ToArray())
						AwakeAndEnable(c);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			_pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void RunDestroys()
		{
			foreach (var pair in _pendingDestroys.ToArray())
			{
				if (pair.Value > Time.time)
					continue;
				_pendingDestroys.Remove(pair);
				if (pair.Key)
					DestroyNow(pair.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			var component = obj as Component;
			if (component is Transform)
				go = component.gameObject;
			if (go != null)
			{
				var states = ActiveStates(go);
				foreach (var pair in states)
					foreach (var c in pair.Key._components.ToArray())
						DestroyComponent(c);
				foreach (var pair in states)
				{
					pair.Key._destroyed = true;
					gameObjects.Remove(pair.Key);
				}
				go.transform.AttachTo(null);
				Coroutines.StopInactive();
			}
			else if (component != null)
			{
				DestroyComponent(component);
				component.gameObject._components.Remove(component);
			}
			else
				obj._destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb != null)
			{
				Disable(mb);
				if (mb._awoken)
					Invoke(mb, "OnDestroy", null);
				Coroutines.Stop(mb, co => true);
			}
			c._destroyed = true;
			components.Remove(c);
		}

		// The host's message to every script, as Unity sends OnApplicationQuit before it closes.
		public static void Quit()
		{
			foreach (var c in components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null && !mb._destroyed && mb.gameObject.activeInHierarchy)
					Invoke(mb, "OnApplicationQuit", null);
			}
		}
	}
}

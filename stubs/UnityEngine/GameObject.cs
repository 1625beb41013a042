// Stand-in for UnityEngine.GameObject: holds its components (the Transform first), active state, tag and
// layer; AddComponent runs Awake/OnEnable as Unity does; GetComponent(s) skip inactive children as Unity does;
// SendMessage/BroadcastMessage call the named method by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each GameObject's components in a list headed by its Transform, and registers the
	/// object and every component it adds with EngineLoop, which sends Awake and OnEnable when the
	/// object is active. Unlike Unity, activeInHierarchy is false for an object built inside
	/// EngineLoop.LoadScene until the build returns.
	/// </summary>
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> _components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool _constructing = EngineLoop.loading;
		internal bool _isPrefab;
		readonly Transform _transform;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform._gameObject = this;
			_components.Add(_transform);
			EngineLoop.gameObjects.Add(this);
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var type in components)
				AddComponent(type);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return _activeSelf; }
		}

		public bool activeInHierarchy
		{
			get { return _activeSelf && !_constructing && !_isPrefab && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (_activeSelf == value)
				return;
			var before = EngineLoop.ActiveStates(this);
			_activeSelf = value;
			EngineLoop.ApplyActivation(before);
		}

		/// <summary>
		/// An undefined tag just compares unequal here, unlike Unity, which logs an error for a tag
		/// missing from the tag list.
		/// </summary>
		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
					if (needed != null && !needed.IsAbstract && GetComponent(needed) == null)
						AddComponent(needed);
			var component = AddComponentSilently(type);
			if (activeInHierarchy)
				EngineLoop.AwakeAndEnable(component);
			return component;
		}

		internal Component AddComponentSilently(Type type)
		{
			if (type == typeof(Transform))
				return _transform;
			var component = (Component)Activator.CreateInstance(type, true);
			component._gameObject = this;
			component.name = name;
			_components.Add(component);
			EngineLoop.components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in _components)
				if (!c._destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			return _components.FirstOrDefault(c => !c._destroyed && c.GetType().Name == type);
		}

		public T[] GetComponents<T>()
		{
			return _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>(false).FirstOrDefault();
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			found.AddRange(go.GetComponents<T>());
			foreach (Transform child in go._transform)
				Collect(child.gameObject, includeInactive, found);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = _transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
					continue;
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		// Unity delivers messages to every script on an active GameObject, enabled or not.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (var c in _components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb != null && !mb._destroyed && EngineLoop.Invoke(mb, methodName, value))
					received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object value)
		{
			BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
		}

		/// <summary>
		/// The options argument is ignored: every level is sent with DontRequireReceiver, so this
		/// stub never logs a missing receiver, unlike Unity under RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in _transform)
				child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				var root = EngineLoop.gameObjects.FirstOrDefault(g => !g._destroyed && g.activeInHierarchy && g._transform.parent == null && g.name == parts[0]);
				var t = root == null ? null : root._transform.Find(parts[1]);
				return t == null ? null : t.gameObject;
			}
			return EngineLoop.gameObjects.FirstOrDefault(g => !g._destroyed && g.activeInHierarchy && g.name == name);
		}

		// Unity 4 shortcuts.
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}
}

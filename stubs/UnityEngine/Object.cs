// Stand-in for UnityEngine.Object: names, Unity's "destroyed equals null" rule, Destroy (deferred to the
// frame's end), Instantiate (clones a whole hierarchy and remaps the references that point inside it),
// FindObjectOfType(s). The bookkeeping lives in EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId = 1;
		readonly int _id = _nextId++;
		string _name = "";
		internal bool _destroyed;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gives the bare type name, whereas Unity gives the full one, such as
		/// UnityEngine.GameObject.
		/// </summary>
		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}

		public override bool Equals(object other)
		{
			return ReferenceEquals(this, other) || (other == null && _destroyed);
		}

		public override int GetHashCode()
		{
			return _id;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o._destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
				return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				EngineLoop.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				EngineLoop.DestroyNow(obj);
		}

		/// <summary>
		/// Does nothing in this stub, whereas Unity keeps the object alive when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj)
		{
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object FindObjectOfType(Type type)
		{
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		}

		// Objects of the type on active GameObjects (components) or the GameObjects themselves, in creation order.
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var go in EngineLoop.gameObjects.ToArray())
			{
				if (go._destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (var c in go._components)
					if (!c._destroyed && type.IsInstanceOfType(c))
						found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, null, null);
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			var component = original as Component;
			var go = original as GameObject ?? (component != null ? component.gameObject : null);
			if (go == null)
			{
				// An asset (ScriptableObject, Material, Mesh...): a copy of its fields.
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<Object, Object>(), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var clone = CloneHierarchy(go, null, map);
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map, IsEngineComponent(pair.Key.GetType()));
			clone.name = go.name + "(Clone)";
			clone.transform.localPosition = position ?? go.transform.position;
			clone.transform.localRotation = rotation ?? go.transform.rotation;
			clone.transform.localScale = go.transform.localScale;
			EngineLoop.ActivateNew(clone);
			return component != null ? map[component] : clone;
		}

		static GameObject CloneHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name);
			go._activeSelf = original._activeSelf;
			go._constructing = true;
			go.layer = original.layer;
			go.tag = original.tag;
			map[original] = go;
			map[original.transform] = go.transform;
			if (parent != null)
				go.transform.AttachTo(parent);
			go.transform.localPosition = original.transform.localPosition;
			go.transform.localRotation = original.transform.localRotation;
			go.transform.localScale = original.transform.localScale;
			foreach (var c in original._components)
				if (!(c is Transform) && !c._destroyed)
					map[c] = go.AddComponentSilently(c.GetType());
			foreach (Transform child in original.transform)
				CloneHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		static bool IsEngineComponent(Type type)
		{
			return !typeof(MonoBehaviour).IsAssignableFrom(type);
		}

		// Unity copies the serialized fields of scripts (public or [SerializeField]) and the whole state of its
		// own components; references into the cloned hierarchy are remapped, [Serializable] objects copied.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool allFields)
		{
			for (var t = from.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized && !allFields)
						continue;
					if (!allFields && (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || !IsSerialized(f.FieldType)))
						continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, allFields));
				}
			}
		}

		static bool IsSerialized(Type type)
		{
			if (type.IsArray)
				return IsSerialized(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerialized(type.GetGenericArguments()[0]);
			return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type) || type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, bool shallow)
		{
			if (value == null)
				return null;
			var obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType || typeof(Delegate).IsAssignableFrom(type))
				return value;
			if (type.IsArray)
			{
				var array = (Array)value;
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, shallow), i);
				return copy;
			}
			if (value is IList && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
					copy.Add(CopyValue(item, map, shallow));
				return copy;
			}
			if (!shallow && type.IsSerializable && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				var copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map, false);
				return copy;
			}
			return value;
		}
	}
}

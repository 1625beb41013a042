// Stand-in for NGUI's EventDelegate: a call that a button or a tween makes when it fires, either a C# callback
// or a method named on a component (as the inspector wires it), found by reflection and called without arguments.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField]
	MonoBehaviour _target;
	[SerializeField]
	string _methodName;
	[NonSerialized]
	Callback _callback;

	EventDelegate()
	{
	}

	public EventDelegate(Callback call)
	{
		if (call == null)
			throw new ArgumentNullException("call");
		_callback = call;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		if (target == null)
			throw new ArgumentNullException("target");
		if (FindMethod(target.GetType(), methodName) == null)
			throw new ArgumentException("No method " + methodName + "() without parameters on " + target.GetType().Name);
		_target = target;
		_methodName = methodName;
	}

	// Calls the method; false when there is nothing to call (its component was destroyed).
	public bool Execute()
	{
		if (_callback != null)
		{
			_callback();
			return true;
		}
		if (_target == null || string.IsNullOrEmpty(_methodName))
			return false;
		FindMethod(_target.GetType(), _methodName).Invoke(_target, null);
		return true;
	}

	// Runs every delegate of the list in order; delegates added while it runs are run too.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null)
				del.Execute();
		}
	}

	static MethodInfo FindMethod(Type type, string methodName)
	{
		for (Type t = type; t != null; t = t.BaseType)
		{
			MethodInfo method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (method != null)
				return method;
		}
		return null;
	}

	public override string ToString()
	{
		if (_callback != null)
			return _callback.Method.Name;
		return (_target != null ? _target.GetType().Name : "null") + "/" + _methodName;
	}
}

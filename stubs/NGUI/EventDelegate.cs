// Stand-in for NGUI's EventDelegate: a call that a button or a tween makes when it fires, either a C# callback
// or a method named on a component with the parameter values the inspector set, found by reflection.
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
	[SerializeField]
	object[] _parameters = new object[0];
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

	public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
	{
		if (target == null)
			throw new ArgumentNullException("target");
		if (FindMethod(target.GetType(), methodName, parameters.Length) == null)
			throw new ArgumentException("No method " + methodName + " with " + parameters.Length + " parameters on " + target.GetType().Name);
		_target = target;
		_methodName = methodName;
		_parameters = parameters;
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
		try
		{
			FindMethod(_target.GetType(), _methodName, _parameters.Length).Invoke(_target, _parameters);
		}
		catch (TargetInvocationException e)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		return true;
	}

	// Runs every delegate of the list in order; delegates added while it runs are run too.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
			return;
		// Nothing is taken out of the list after it runs here. NGUI's version removes delegates
		// marked oneShot, and this stub has no oneShot.
		for (int i = 0; i < list.Count; i++)
		{
			EventDelegate del = list[i];
			if (del != null)
				del.Execute();
		}
	}

	static MethodInfo FindMethod(Type type, string methodName, int parameterCount)
	{
		for (Type t = type; t != null; t = t.BaseType)
			foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (method.Name == methodName && method.GetParameters().Length == parameterCount)
					return method;
		return null;
	}

	public override string ToString()
	{
		if (_callback != null)
			return _callback.Method.Name;
		return (_target != null ? _target.GetType().Name : "null") + "/" + _methodName;
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

public class LateUpdateManager : Singleton<LateUpdateManager>
{
	// handlers by order; equal orders run in the order they registered
	SortedDictionary<int, Action> _handlers = new SortedDictionary<int, Action>();


	protected LateUpdateManager()
	{}


	public void RegisterHandler( int order, Action handler )
	{
		Action handlers;
		_handlers.TryGetValue( order, out handlers );
		_handlers[order] = handlers + handler;
	}


	void LateUpdate()
	{
		// a copy, so that a handler may register another
		foreach( Action handlers in new List<Action>( _handlers.Values ) )
		{
			handlers();
		}
	}
}

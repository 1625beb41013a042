// Stand-in for Prime31 StateKit's SKStateMachine<T>: holds one state per type, begins the initial state at
// once, and on changeState ends the current state and begins the new one (a change to the current state is
// ignored; the new state is current before its begin runs, so begin may change state again).
using System;
using System.Collections.Generic;

namespace Prime31.StateKit
{
	public sealed class SKStateMachine<T>
	{
		readonly T _context;
		readonly Dictionary<Type, SKState<T>> _states = new Dictionary<Type, SKState<T>>();

		public SKState<T> currentState { get; private set; }
		public SKState<T> previousState { get; private set; }
		public float elapsedTimeInState { get; private set; }

		public SKStateMachine(T context, SKState<T> initialState)
		{
			_context = context;
			addState(initialState);
			currentState = initialState;
			currentState.begin();
		}

		public void addState(SKState<T> state)
		{
			state.setMachineAndContext(this, _context);
			_states[state.GetType()] = state;
		}

		public void update(float deltaTime)
		{
			elapsedTimeInState += deltaTime;
			currentState.reason();
			currentState.update(deltaTime);
		}

		public R changeState<R>() where R : SKState<T>
		{
			if (currentState.GetType() == typeof(R))
				return (R)currentState;

			SKState<T> next;
			if (!_states.TryGetValue(typeof(R), out next))
				throw new InvalidOperationException("SKStateMachine<" + typeof(T).Name + ">: the state " + typeof(R).Name + " was never added with addState");

			currentState.end();
			previousState = currentState;
			currentState = next;
			elapsedTimeInState = 0f;
			next.begin();
			return (R)next;
		}
	}
}

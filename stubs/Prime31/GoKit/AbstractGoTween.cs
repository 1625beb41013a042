// Stand-in for GoKit's AbstractGoTween: the timeline of a tween. Go's updater ticks it with the frame's time:
// it waits out its delay, takes its start values, runs its iterations (restarting or ping-ponging, -1 for
// ever), announces each iteration's start, and at the end sets the final value and calls onComplete.
// rewind goes back to the start values and pauses; restart rewinds and plays; complete jumps to the end.
using System;

public abstract class AbstractGoTween
{
	enum State
	{
		Running,
		Paused,
		Complete,
		Destroyed
	}

	readonly float _duration;
	readonly float _delay;
	readonly int _iterations;
	readonly GoLoopType _loopType;
	readonly GoUpdateType _updateType;
	readonly Action<AbstractGoTween> _onIterationStart;
	Action<AbstractGoTween> _onComplete;
	State _state = State.Running;
	float _delayElapsed;
	float _elapsed;
	int _iteration = -1;
	bool _initialized;

	internal AbstractGoTween(float duration, GoTweenConfig config)
	{
		_duration = duration;
		_delay = config.delay;
		_iterations = config.iterations;
		_loopType = config.loopType;
		_updateType = config.updateType;
		_onIterationStart = config.onIterationStartHandler;
		_onComplete = config.onCompleteHandler;
	}

	internal GoUpdateType updateType
	{
		get { return _updateType; }
	}

	internal bool isDestroyed
	{
		get { return _state == State.Destroyed; }
	}

	// True when the target is a Unity object that has been destroyed: the updater then drops the tween.
	internal abstract bool targetIsGone { get; }

	internal abstract void onInit();
	internal abstract void onApply(float linearTime);
	internal abstract void onFinish(float linearTime);
	internal abstract void onRewind();

	public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
	{
		_onComplete = onComplete;
	}

	// Runs a paused (or rewound) tween, and puts it back in Go's hands if it had completed.
	public void play()
	{
		if (_state != State.Paused)
			return;
		_state = State.Running;
		Go.addTween(this);
	}

	public void pause()
	{
		if (_state == State.Running)
			_state = State.Paused;
	}

	public void rewind()
	{
		if (_state == State.Destroyed)
			return;
		_delayElapsed = 0f;
		_elapsed = 0f;
		_iteration = -1;
		if (_initialized)
			onRewind();
		_state = State.Paused;
	}

	public void restart(bool skipDelay = true)
	{
		if (_state == State.Destroyed)
			return;
		rewind();
		if (skipDelay)
			_delayElapsed = _delay;
		play();
	}

	// Jumps to the end value of the last iteration (of this one, when it loops for ever) and finishes.
	public void complete()
	{
		if (_state == State.Complete || _state == State.Destroyed)
			return;
		if (!_initialized)
		{
			_initialized = true;
			onInit();
		}
		finish();
	}

	// Stops the tween where it is, for good, without callbacks.
	public void destroy()
	{
		_state = State.Destroyed;
		Go.removeTween(this);
	}

	internal void tick(float deltaTime)
	{
		if (_state != State.Running)
			return;

		if (_delayElapsed < _delay)
		{
			_delayElapsed += deltaTime;
			if (_delayElapsed < _delay)
				return;
			deltaTime = _delayElapsed - _delay;
			_delayElapsed = _delay;
		}

		if (!_initialized)
		{
			_initialized = true;
			onInit();
		}

		_elapsed += deltaTime;
		bool ended = _duration <= 0f || _iterations >= 0 && _elapsed >= _duration * _iterations;
		int iteration = _duration <= 0f ? 0 : (int)(_elapsed / _duration);
		if (_iterations >= 0)
			iteration = Math.Min(iteration, Math.Max(_iterations - 1, 0));

		announceIterations(iteration);
		if (_state != State.Running)
			return;

		if (ended)
		{
			finish();
			return;
		}
		float linearTime = (_elapsed - iteration * _duration) / _duration;
		onApply(isBackwards(iteration) ? 1f - linearTime : linearTime);
	}

	void announceIterations(int iteration)
	{
		while (_iteration < iteration)
		{
			_iteration++;
			if (_onIterationStart != null)
				_onIterationStart(this);
			if (_state != State.Running)
				return;
		}
	}

	bool isBackwards(int iteration)
	{
		return _loopType == GoLoopType.PingPong && iteration % 2 == 1;
	}

	void finish()
	{
		int lastIteration = _iterations > 0 ? _iterations - 1 : 0;
		onFinish(isBackwards(lastIteration) ? 0f : 1f);
		_state = State.Complete;
		Go.removeTween(this);
		if (_onComplete != null)
			_onComplete(this);
	}
}

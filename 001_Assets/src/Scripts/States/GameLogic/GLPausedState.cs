/*
 * Pauses by setting the time scale to zero on begin and restores the scale saved at begin on end.
 */
using UnityEngine;
using Prime31.StateKit;

public class GLPausedState : SKState<GameLogicModel>
{
	float _lastTimeScale;


	public GLPausedState()
	{}


	public override void begin()
	{
		_lastTimeScale = Time.timeScale;
		Time.timeScale = 0f;
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		Time.timeScale = _lastTimeScale;
	}
}

/*
 * Prepares a round. It shows the start set, resets the time scale, and fires cleanup and then
 * setup. One frame later it fires the intro-start event, which this state handles itself by
 * changing to the intro state.
 */
using UnityEngine;
using System.Collections;
using Prime31.StateKit;

public class GLReadyState : SKState<GameLogicModel>
{
	public GLReadyState()
	{}


	public override void begin()
	{
		EventManager.onIntroStart += OnIntroStart;

		_context.startSet.SetActive(true);
		Time.timeScale = 1f;

		EventManager.FireGameCleanup();
		EventManager.FireGameSetup();

		Job.make( WaitAndStartIntroCR() );
	}


	IEnumerator WaitAndStartIntroCR()
	{
		// The intro event fires on the next frame, not during begin.
		yield return null;
		EventManager.FireIntroStart();
	}


	void OnIntroStart()
	{
		_machine.changeState<GLIntroState>();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		EventManager.onIntroStart -= OnIntroStart;
	}
}

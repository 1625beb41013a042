/*
 * Result state that only shows the result screen on entry; its other hooks do nothing.
 */
using UnityEngine;
using Prime31.StateKit;

public class GLResultState : SKState<GameLogicModel>
{
	public GLResultState()
	{}


	public override void begin()
	{
		Singleton<ScreenManager>.inst.ShowScreen( ScreenType.Result );
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{}
}

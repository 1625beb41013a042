/*
 * On entry it shows resting eyes, then after 0.08 seconds closes them and starts the shake. On
 * exit it kills the job and rewinds the shake, whether or not the shake had started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31.StateKit;


public class PlayerEyesAimingInvalidState : SKState<PlayerEyesModel>
{
	Job _job;


	public override void begin()
	{
		_job = Job.make( EyeCR() );
	}


	IEnumerator EyeCR()
	{
		_context.SetEyeVisual( EyeVisual.Resting );

		yield return new WaitForSeconds( 0.08f );

		_context.SetEyeVisual( EyeVisual.Closed );

		_context.StartShaking();
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		_job.kill();
		_context.StopShaking();
	}
}

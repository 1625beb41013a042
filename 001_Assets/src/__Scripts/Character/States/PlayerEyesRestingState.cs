/*
 * On entry it runs a job that shows centred pupils with resting eyes and blinks once. After that
 * it loops with random idle glances and blinks. On exit it kills the job and hides the pupils.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31.StateKit;


public class PlayerEyesRestingState : SKState<PlayerEyesModel>
{
	Job _job;


	public override void begin()
	{
		_job = Job.make( EyeCR() );
	}


	IEnumerator EyeCR()
	{
		_context.SetPupilDirection( Vector2.zero );
		_context.SetEyeVisual( EyeVisual.Resting );
		_context.sprtPupilLeft.enabled = true;
		_context.sprtPupilRight.enabled = true;

		yield return new WaitForSeconds(0.35f);

		_context.sprtPupilLeft.enabled = false;
		_context.sprtPupilRight.enabled = false;

		yield return new WaitForSeconds(16f/100f);

		_context.sprtPupilLeft.enabled = true;
		_context.sprtPupilRight.enabled = true;

		// The loop never ends by itself; only _job.kill() in end stops it.
		while( true )
		{
			yield return new WaitForSeconds( Random.Range( 2f, 4.5f ) );

			// The integer Random.Range excludes its upper bound, so this is a coin flip. One side
			// glances left for 1.2 seconds and then right for 1.5 seconds; the other hides the
			// pupils for 0.16 seconds.
			if( Random.Range( 0,2 ) == 0 )
			{
				_context.SetPupilDirection( Vector2.right * -0.5f );
				yield return new WaitForSeconds( 1.2f );
				_context.SetPupilDirection( Vector2.right * 0.5f );
				yield return new WaitForSeconds( 1.5f );
				_context.SetPupilDirection( Vector2.zero );
			}
			else
			{
				_context.sprtPupilLeft.enabled = false;
				_context.sprtPupilRight.enabled = false;

				yield return new WaitForSeconds(16f/100f);

				_context.sprtPupilLeft.enabled = true;
				_context.sprtPupilRight.enabled = true;
			}
		}
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{}


	public override void end()
	{
		_job.kill();
		_context.sprtPupilLeft.enabled = false;
		_context.sprtPupilRight.enabled = false;
	}
}

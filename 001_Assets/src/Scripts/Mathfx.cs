/*
 * Interpolation with t clamped to 0..1; EaseInQuad at t 0.5 moves a quarter of the way.
 */
using UnityEngine;

public static class Mathfx
{
	public enum LerpType
	{
		Linear,
		EaseInQuad
	}


	public static float Lerp( float from, float to, float t, LerpType type )
	{
		t = Mathf.Clamp01( t );

		switch( type )
		{
			case LerpType.EaseInQuad:
				t = t * t;
				break;
		}

		return Mathf.Lerp( from, to, t );
	}
}

/*
 * Makes a group of child sprites appear and animate. Enabling turns on every child SpriteRenderer
 * and tweens the scale from 0.01 toward 1 over 0.35 s, with two ping-pong iterations. Disabling
 * hides the sprites.
 */
using UnityEngine;

public class FullMagnet : MonoBehaviour
{
	SpriteRenderer[] _renderers;


	public FullMagnet()
	{}


	void Awake()
	{
		_renderers = GetComponentsInChildren<SpriteRenderer>();
	}


	void OnEnable()
	{
		for( int i = 0; i < _renderers.Length; i++ )
			_renderers[i].enabled = true;

		transform.localScale = Vector3.one * 0.01f;
		Go.to( transform, 0.35f, new GoTweenConfig().scale( Vector3.one ).setIterations( 2, GoLoopType.PingPong ).setEaseType( GoEaseType.ExpoOut ) );
	}


	void OnDisable()
	{
		for( int i = 0; i < _renderers.Length; i++ )
			_renderers[i].enabled = false;
	}


	void Update()
	{
		for( int i = 0; i < transform.childCount; i++ )
		{
			// Even-indexed children turn at +90 degrees per second around z and odd-indexed ones
			// at -90.
			var direction = i % 2 == 0 ? 1 : -1;
			transform.GetChild( i ).Rotate( 0, 0, Time.deltaTime * direction * 90 );
		}
	}

}

/*
 * Wraps a JellySprite soft body for the player: it toggles its rendering, repositions and pushes
 * its reference points, and sets their physics values. It also pulls the player's own rigidbody
 * toward Mud or Rock walls the jelly touches. While wall attraction is enabled, collision-stay
 * callbacks from the jelly record an attraction vector, and FixedUpdate applies it once and clears
 * it, so the pull lasts only while contact reports keep arriving. Touching Ice in the same step
 * suppresses the pull for that step.
 */
using UnityEngine;


public class PlayerJellySprite : MonoBehaviour
{
	public JellySprite jellySprite;
	public float pushOutImpulse = 10f;
	public float attractForce = 7f;
	public float attractWeightBase = 10f;

	bool _wallAttractEnabled;
	JellyCollision2DEvents _jellyCollision2DEvents;
	Rigidbody2D _rigidbody2D;
	bool _iceBlock;
	Vector2 _attractVector;


	void Awake()
	{
		// The collision relay is added to the jelly's object at runtime so its stay events reach
		// OnJellyCollisionStay2D.
		_jellyCollision2DEvents = jellySprite.gameObject.AddComponent<JellyCollision2DEvents>();
		_jellyCollision2DEvents.onCollisionStay2D += OnJellyCollisionStay2D;

		_rigidbody2D = rigidbody2D;
	}


	void OnEnable()
	{
		jellySprite.enabled = true;
		jellySprite.renderer.enabled = true;
	}


	void OnDisable()
	{
		jellySprite.renderer.enabled = false;
		jellySprite.enabled = false;
	}


	public void SetKinematic( bool isKinematic )
	{
		for( int i = 0; i < jellySprite.ReferencePoints.Count; i++ )
		{
			// The central point is skipped, so its kinematic flag is never changed here.
			if( jellySprite.ReferencePoints[i] != jellySprite.CentralPoint )
			{
				jellySprite.ReferencePoints[i].Body2D.isKinematic = isKinematic;
			}
		}
	}


	public void StartResting( Vector3 position )
	{
		jellySprite.SetPosition( position, true );

		for( int i = 0; i < jellySprite.ReferencePoints.Count; i++ )
		{
			// Each point is placed at its initial offset from the new position, so the body starts
			// from that layout.
			jellySprite.ReferencePoints[i].GameObject.transform.position = position + jellySprite.ReferencePoints[i].InitialOffset;
		}
	}


	public void UpdatePosition( Vector3 position )
	{
		jellySprite.SetPosition( position, false );
	}


	public void PushOut()
	{
		for( int i = 0; i < jellySprite.ReferencePoints.Count; i++ )
		{
			jellySprite.ReferencePoints[i].Body2D.AddForce( jellySprite.ReferencePoints[i].InitialOffset.normalized * pushOutImpulse );
		}
	}


	public void SetGravityScale( float gravityScale )
	{
		for( int i = 0; i < jellySprite.ReferencePoints.Count; i++ )
		{
			jellySprite.ReferencePoints[i].Body2D.gravityScale = gravityScale;
		}
	}


	public void EnableWallAttract()
	{
		_wallAttractEnabled = true;
	}


	public void DisableWallAttract()
	{
		_wallAttractEnabled = false;
	}


	void FixedUpdate()
	{
		if( !_iceBlock )
		{
			_rigidbody2D.AddForce( _attractVector );
		}

		_iceBlock = false;
		_attractVector = Vector2.zero;
	}


	void OnJellyCollisionStay2D( JellySprite.JellyCollision2D coll )
	{
		if( _wallAttractEnabled )
		{
			GameObject colliderObject = coll.Collision2D.collider.gameObject;
			WallType wallType;

			if( Enum<WallType>.TryParse( colliderObject.tag, out wallType ) )
			{
				// The tag passes through PowerupSticky.MutateWallType before the check, so the
				// type acted on can differ from the tag.
				wallType = PowerupSticky.MutateWallType( wallType );
				if( wallType == WallType.Mud || wallType == WallType.Rock )
				{
					// Weight falls linearly with speed: with attractWeightBase 10, a speed of 4
					// gives 0.6, and any speed of 10 or more gives 0.
					float weight = Mathf.Clamp01( 1f - (_rigidbody2D.velocity.magnitude / attractWeightBase) );
					Vector2 attractVector = ( (Vector2)coll.ReferencePoint.transform.position - (Vector2)transform.position );
					
					// Only a vertical pull against the current motion is kept: moving up keeps a
					// downward part, otherwise an upward one.
					if( _rigidbody2D.velocity.y > 0 )
					{
						attractVector.y = Mathf.Min( 0f, attractVector.y );
					}
					else
					{
						attractVector.y = Mathf.Max( 0f, attractVector.y );
					}

					_attractVector = attractVector.normalized * attractForce * weight;
				}
				else if( wallType == WallType.Ice )
				{
					_iceBlock = true;
				}
			}
		}
	}
}

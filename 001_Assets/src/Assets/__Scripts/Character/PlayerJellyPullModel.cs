/*
 * Holds the shared data and actions that the jelly pull states drive: the stretch and pan input
 * components, the launch vector, shot validity and the looping stretch sound. LateUpdate runs
 * whichever handler StartPullUpdate or StopPullUpdate last installed. UpdatePull stretches the
 * jelly toward the drag end, derives the launch vector, and rejects the shot when a ray on either
 * side of the launch direction hits a rock-tagged collider. Start must run before the sound
 * methods, because it creates the AudioSource they use.
 */
using UnityEngine;


[RequireComponent( typeof( JellyStretch ) )]
public class PlayerJellyPullModel : MonoBehaviour
{
	public AudioClip acStretchLoop;
	public AudioClip acJellyRelease;
	public AudioClip acJellyPress;
	public LayerMask rockHitLayerMask;

	public float rockHitDistance = 1.0f;
	public float rockHitCenterOffset = 0.3f;
	public float rockHitDirectionNudge = 0.02f;

	[HideInInspector] public JellyStretch jellyStretch;
	[HideInInspector] public PlayerPanInput playerPanInput;
	[HideInInspector] public Vector2 launchVector;
	bool _isShotValid;

	AudioSource _asStretchLoop;

	/// <summary>
	/// The handler is swapped for an empty delegate rather than set to null, so LateUpdate can call
	/// it with no check.
	/// </summary>
	System.Action _updateHandler;


	public bool isShotValid
	{
		get
		{
			return _isShotValid;
		}
	}


	void Awake()
	{
		_updateHandler = delegate {};
		jellyStretch = GetComponent<JellyStretch>();
		playerPanInput = GetComponent<PlayerPanInput>();
	}


	void Start()
	{
		_asStretchLoop = gameObject.AddComponent<AudioSource>();
		_asStretchLoop.playOnAwake = false;
		_asStretchLoop.clip = acStretchLoop;
		_asStretchLoop.loop = true;
	}


	void LateUpdate()
	{
		_updateHandler();
	}


	void OnEnable()
	{}


	void OnDisable()
	{}


	public void PrepareAiming()
	{
		_isShotValid = true;
	}


	void UpdatePull()
	{
		jellyStretch.UpdateStretch( playerPanInput.dragEnd );

		if( jellyStretch.isVisualStretch )
		{
			launchVector = playerPanInput.dragStart - playerPanInput.dragEnd;
			bool isValid = true;

			// Check for Rock hits...
			Vector2 perp = new Vector2(-1f * launchVector.y, launchVector.x).normalized;
			// Two rays are cast, one offset to each side of the launch line, so a rock touching
			// either edge of the jelly's path blocks the shot.
			bool isRockHit = (CheckRockWallHit(launchVector.normalized, perp, 1f) || CheckRockWallHit(launchVector.normalized, perp, -1f));
			isValid = !isRockHit;

			if( isValid )
			{
				PlayerJellyPull.FireVisualAiming( launchVector * 0.5f );
			}
			else if( _isShotValid ) // fire the fail animation
			{
				PlayerJellyPull.FireVisualInvalidShot();
			}

			// This is stored after the branch above, so the invalid-shot visual fires only when
			// the shot goes from valid to invalid, not on every blocked frame.
			_isShotValid = isValid;

			// visualize audio
			float stretchAmt = playerPanInput.currentMagnitude/playerPanInput.maxMagnitude;
			// Volume follows the drag fraction. For example, half of maxMagnitude gives volume 0.5
			// and pitch 1.1.
			_asStretchLoop.volume = stretchAmt;
			_asStretchLoop.pitch = 1f + 0.2f * stretchAmt;
		}
	}


	bool CheckRockWallHit( Vector2 launchVector, Vector2 perp, float direction )
	{
		// The start is moved sideways by rockHitCenterOffset. The end adds the unit launch
		// direction plus a small outward nudge, so each ray tilts slightly away from the centre
		// line and stops after rockHitDistance.
		Vector2 start = (Vector2)transform.position + direction * perp * rockHitCenterOffset;
		Vector2 end = start + launchVector + direction * perp * rockHitDirectionNudge;
		
		RaycastHit2D hit = Physics2D.Raycast( start, end - start, rockHitDistance, rockHitLayerMask );

		bool didRockHit = hit.collider != null && hit.collider.CompareTag( WallType.Rock.ToString() );

		return didRockHit;
	}


	public void StartPullUpdate()
	{
		_updateHandler = UpdatePull;
	}


	public void StopPullUpdate()
	{
		_updateHandler = delegate {};
	}


	public void StartStretchSound()
	{
		_asStretchLoop.volume = 0f;
		_asStretchLoop.Play();
	}


	public void StopStretchSound()
	{
		_asStretchLoop.Stop();
	}


	public void PlayPressSound()
	{
		SoundKit.instance.playSound( acJellyPress );
	}


	public void ResetShape()
	{
		jellyStretch.ResetShape();
	}
}

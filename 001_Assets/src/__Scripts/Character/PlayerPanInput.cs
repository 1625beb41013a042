/*
 * Tracks one touch that begins on dragCollider and reports the drag from the object's position as
 * a vector clamped to maxMagnitude. It raises events when a drag starts or stops and when the
 * drag's length crosses minMagnitude. Update feeds every active touch to UpdateDrag, which claims
 * the first touch whose ray hits the collider and then follows only that finger. An ended or
 * cancelled touch of that finger stops the drag and resets the values. Pausing disables the
 * collider, so no new drag can start.
 */
using UnityEngine;


public class PlayerPanInput : MonoBehaviour
{
	public float minMagnitude = 0.1f;
	public float maxMagnitude = 2;

	public Collider2D dragCollider;

	public event System.Action onStartDragging = delegate {};
	public event System.Action onStartValidMagnitude = delegate {};
	public event System.Action onStopValidMagnitude = delegate {};
	public event System.Action onStopDragging = delegate {};

	Vector2 _dragStart;
	Vector2 _dragEnd;
	Vector2 _dragVector;
	float _currentMagnitude;
	bool _farEnough;
	/// <summary>
	/// -1 means no finger is dragging; isDragging relies on this.
	/// </summary>
	int _dragFingerId;

	
	public bool isMagnitudeValid
	{
		get
		{
			return _farEnough;
		}
	}
	
	
	public bool isDragging
	{
		get
		{
			return _dragFingerId != -1;
		}
	}


	public float currentMagnitude
	{
		get
		{
			return _currentMagnitude;
		}
	}


	public Vector2 dragVector
	{
		get
		{
			return _dragVector;
		}
	}


	public Vector2 dragStart
	{
		get
		{
			return _dragStart;
		}
	}

	public Vector2 dragEnd
	{
		get
		{
			return _dragEnd;
		}
	}


	void Awake()
	{}


	void OnDestroy()
	{}


	void OnEnable()
	{
		dragCollider.enabled = true;
		// The drag origin is set only here, at the object's position when enabled.
		_dragStart = transform.position;
		ResetPanValues();

		EventManager.onPauseGame += OnPauseGame;
		EventManager.onResumeGame += OnResumeGame;
	}


	void OnDisable()
	{
		dragCollider.enabled = false;
		ResetPanValues();

		EventManager.onPauseGame -= OnPauseGame;
		EventManager.onResumeGame -= OnResumeGame;
	}


	void OnPauseGame()
	{
		dragCollider.enabled = false;
	}


	void OnResumeGame()
	{
		dragCollider.enabled = true;
	}


	void Update()
	{
		foreach( Touch t in Input.touches )
		{
			if( t.phase != TouchPhase.Ended & t.phase != TouchPhase.Canceled )
			{
				UpdateDrag( t.fingerId, t.position );
			}
			else if( t.fingerId == _dragFingerId )
			{
				StopDrag();
			}
		}
	}
	
	
	void ResetPanValues()
	{
		_currentMagnitude = 0f;
		_dragEnd = Vector2.zero;
		_dragVector = Vector2.zero;
		_dragFingerId = -1;
		_farEnough = false;
	}
	
	
	void UpdateDrag( int fingerId, Vector2 location )
	{
		if( !isDragging )
		{
			if( CheckRayHit( location ) )
			{
				StartDragging( fingerId );
			}
		}

		if( isDragging && fingerId == _dragFingerId )
		{
			UpdateStretchValues( Camera.main.ScreenToWorldPoint( location ) );
		}
	}
	
	
	void StopDrag()
	{
		if( isDragging )
		{
			// The finger id is cleared before onStopDragging, so listeners already see isDragging
			// as false.
			_dragFingerId = -1;
			onStopDragging();

			ResetPanValues();
		}
	}
	
	
	void StartDragging( int fingerId )
	{
		_dragFingerId = fingerId;
		_currentMagnitude = 0f;
		onStartDragging();
	}
	
	
	bool CheckRayHit( Vector2 screenPos )
	{
		Ray ray = Camera.main.ScreenPointToRay( screenPos );
		
		// Only the first collider hit within 20 units counts, so another collider in front blocks
		// the drag.
		if( Physics2D.Raycast( ray.origin, ray.direction, 20f ).collider == dragCollider )
		{
			return true;
		}
		
		return false;
	}
	
	
	void UpdateStretchValues( Vector2 dragEnd )
	{
		_dragEnd = dragEnd;
		// Clamping and then rebuilding _dragEnd keeps the end point within maxMagnitude of the
		// start: with maxMagnitude 2, a pull of length 5 becomes length 2 in the same direction.
		_dragVector = Vector2.ClampMagnitude( _dragEnd - _dragStart, maxMagnitude );
		_dragEnd = _dragStart + _dragVector;

		_currentMagnitude = _dragVector.magnitude;
		bool newFarEnough = _currentMagnitude > minMagnitude;
		
		// Events fire only on a change, so a drag that stays above minMagnitude raises
		// onStartValidMagnitude once.
		if( newFarEnough != _farEnough )
		{
			_farEnough = newFarEnough;
			
			if( newFarEnough )
			{
				onStartValidMagnitude();
			}
			else
			{
				onStopValidMagnitude();
			}
		}
	}
}

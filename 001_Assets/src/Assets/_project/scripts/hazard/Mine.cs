/*
 * A mine hazard that shakes in place, hisses and emits steam as the camera's vertical center comes
 * near it, and explodes through Destroyable callbacks. OnEnable resets its state, subscribes to
 * camera moves and waits one frame before caching its resting position. Update then jitters the
 * transform around that position by the shake scale that OnCameraMove derives from distance. Both
 * destruction and killing the player play an explosion effect and recycle the object.
 */
using UnityEngine;
using System.Collections;

public class Mine : MonoBehaviour 
{
	public AudioClip acMineSteam;
	public ParticleSystem psSteam;

	private float		_shakeScale;
	private Vector3		_cachedPos;
	private bool		_setupComplete;

	private AudioSource _asSteam;
	private Destroyable _destroyable;

	public float		maxShakeScale = 0.2f;
	public float		attenuationDist = 4.0f;

	public float		pitchFrequency = 1.0f;
	public float		pitchScale = .2f;

	void Awake()
	{
		_destroyable = GetComponent<Destroyable>();
		_destroyable.onDestroy = DestroyMine;
		_destroyable.onKillPlayer = DestroyMine;

		_asSteam = gameObject.AddComponent<AudioSource>();
		_asSteam.clip = acMineSteam;
		_asSteam.loop = true;
	}

	void Start()
	{

		psSteam.Prewarm();

	}

	void OnEnable()
	{
		// Until the coroutine caches a position, Update leaves the transform alone.
		_setupComplete = false;
		_shakeScale = 0;
		_asSteam.volume = 0;

		_asSteam.Play();

		rigidbody2D.velocity = Vector2.zero;
		EventManager.onCameraMove +=  OnCameraMove;

		StartCoroutine("SetCachedPosCR");

		psSteam.Stop(true);
	}

	void OnDisable()
	{
		_asSteam.Stop();

		EventManager.onCameraMove -= OnCameraMove;
		StopCoroutine("SetCachedPosCR");

		psSteam.Stop(true);
	}

	void OnCameraMove(Frustum2D frustum)
	{
		// With attenuationDist 4, a gap of 1 gives 0.75: shake 0.15, volume 0.75, steam on. A gap
		// of 3 gives 0.25 and silence. Past 4 the value goes negative, and Lerp clamps the shake
		// to 0. At exactly 0.5, the steam keeps its current state.
		float distScale = ((attenuationDist - Mathf.Abs(transform.position.y - frustum.yCenter)) / attenuationDist);
		_shakeScale = Mathf.Lerp(0, maxShakeScale, distScale);

		_asSteam.volume = distScale > 0.5f ? distScale : 0;

		if(distScale > 0.5 && !psSteam.isPlaying)
			psSteam.Play(true);

		if(distScale < 0.5 && psSteam.isPlaying)
			psSteam.Stop(true);
	}

	IEnumerator SetCachedPosCR()
	{
		// Waiting a frame lets any placement made after activation land before the position is
		// cached. Otherwise Update would pin the mine to its old spot.
		yield return null;
		_cachedPos = transform.position;
		_setupComplete = true;
	}

	void Update()
	{
		_asSteam.pitch = 1 + Mathf.PerlinNoise(0, Time.time * pitchFrequency) * pitchScale;

		if(_setupComplete)
		{
			transform.position = _cachedPos + new Vector3(	Random.Range(-_shakeScale, _shakeScale), 
															Random.Range(-_shakeScale, _shakeScale), 
															0);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		_destroyable.EvaluateIncoming(other);
	}

	void DestroyMine()
	{
		Singleton<FxManager>.inst.MineExplodeFx(transform.position);
		GetComponent<Recyclable>().Recycle();
	}
}

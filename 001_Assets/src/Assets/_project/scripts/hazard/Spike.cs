/*
 * A buried spike hazard that loops through a rock burst and digging sound, an in-out sound and
 * pop-out animation, then a pause that shortens with height. Trigger hits from a child collider go
 * to Destroyable. Both of its callbacks disable the collider and flash, and only destruction also
 * hides the sprite and plays an explosion.
 */
using UnityEngine;
using System.Collections;
using System;

public class Spike : MonoBehaviour 
{
	public SpriteRenderer 	sprtSpike;
	public AudioClip 		acDigging;
	public AudioClip 		acInOut;

	private Destroyable		_destroyable;
	private Flash 			_flash;
	private ParticleSystem 	_psRocks;
	private Animator 		_animSpike;

	private float 			_interval;

	public float 			minInterval = 1.6f;
	public float 			maxInterval = 3.0f;
	public float 			lerpHeight = 300;
	
	void Awake()
	{
		_destroyable = GetComponent<Destroyable>();
		_destroyable.onDestroy = DestroyHandler;
		_destroyable.onKillPlayer = KillPlayerHandler;

		_flash = GetComponent<Flash>();

		_psRocks = GetComponentInChildren<ParticleSystem>();
		_animSpike = GetComponentInChildren<Animator>();

		GetComponentInChildren<Trigger2DEvents>().onTriggerEnter2D += HandleOnTriggerEnter2D;
	}

	void OnEnable()
	{
		sprtSpike.sharedMaterial = Singleton<MaterialManager>.inst.spritesDefault;
		sprtSpike.enabled = true;
		sprtSpike.collider2D.enabled = true;

		StartCoroutine("HeightBasedSettingsCR");
		StartCoroutine("SpikeCR");
	}

	void OnDisable()
	{
		_flash.Reset();
		StopCoroutine("SpikeCR");
		StopCoroutine("HeightBasedSettingsCR");
	}

	IEnumerator HeightBasedSettingsCR()
	{
		// Waits a frame so the height read below is the placed position. SpikeCR first reads
		// _interval at least a second later.
		yield return null;

		// Lerp clamps its factor, so y=0 gives 3.0s, y=150 gives 2.3s, and y of 300 or more gives
		// 1.6s.
		_interval = Mathf.Lerp(maxInterval, minInterval, (transform.position.y / lerpHeight));
	}

	IEnumerator SpikeCR()
	{
		// A random start delay of up to 3 seconds keeps neighbouring spikes out of step.
		yield return new WaitForSeconds(UnityEngine.Random.Range(0, 3.0f));

		while(true)
		{
			_psRocks.Play(true);
			SoundKit.instance.playSound(acDigging);

			yield return new WaitForSeconds(0.85f);

			SoundKit.instance.playSound(acInOut);

			yield return new WaitForSeconds(0.15f);
			_animSpike.Play("SpikeHoleInOut", 0 , 0);

			yield return new WaitForSeconds(_interval);
		}
	}

	void HandleOnTriggerEnter2D (Collider2D other)
	{
		_destroyable.EvaluateIncoming(other);
	}

	void DestroyHandler()
	{
		// Only the loop stops here; the remaining animation and flash play out.
		StopCoroutine("SpikeCR");
		sprtSpike.collider2D.enabled = false;
		_flash.StartFlash(()=>{
			sprtSpike.enabled = false;
			Singleton<FxManager>.inst.PlantExplodeFx(transform.position);
			
		});
	}

	void KillPlayerHandler()
	{
		sprtSpike.collider2D.enabled = false;
		_flash.StartFlash();
	}
}

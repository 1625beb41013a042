/*
 * When told to Spit, plays its animation and sound, then launches a projectile along its local
 * right. One frame after enable, it sets _hitsToBreak, which is passed to the launched projectile.
 * The value is 1, or 2 with a chance rising from 0 at y doubleStart to 50% at doubleStart plus
 * doubleChanceIncreaseHeight. Destroyable callbacks disable the collider and flash; on destruction
 * it also recycles itself and spawns the explosion effect.
 */
using UnityEngine;
using System.Collections;

public class Spitter : MonoBehaviour 
{
	public AudioClip acSpit;

	private int 			_hitsToBreak;
	private Flash			_flash;
	private Destroyable		_destroyable;

	public float 			launchOffset = 1;
	public float			launchVelocity = 1;

	public float			doubleStart = 100;
	public float			doubleChanceIncreaseHeight = 100;	
	
	void Awake()
	{
		_destroyable = GetComponent<Destroyable>();
		_destroyable.onDestroy = DestroyHandler;
		_destroyable.onKillPlayer = KillPlayerHandler;

		_flash = GetComponent<Flash>();
	}

	void OnEnable()
	{
		StartCoroutine("HeightBasedSettingsCR");
		collider2D.enabled = true;
	}

	void OnDisable()
	{
		_flash.Reset();
		StopCoroutine("HeightBasedSettingsCR");
		StopCoroutine("SpitCR");
		collider2D.enabled = false;
	}

	IEnumerator HeightBasedSettingsCR()
	{
		yield return null;
		_hitsToBreak = 1;

		float doubleChance = Mathf.Lerp(0, 0.5f, (transform.position.y - doubleStart) / doubleChanceIncreaseHeight);

		if( Random.Range(0.0001f, 1.0f) < doubleChance)
		{
			_hitsToBreak = 2;
		}
	}

	public void Spit()
	{
		StartCoroutine("SpitCR");
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		_destroyable.EvaluateIncoming(other);
	}

	void DestroyHandler()
	{
		collider2D.enabled = false;

		_flash.StartFlash(()=>{
			GetComponent<Recyclable>().Recycle();
			Singleton<FxManager>.inst.PlantExplodeFx(transform.position);
		});
	}

	void KillPlayerHandler()
	{
		collider2D.enabled = false;
		_flash.StartFlash();
	}

	IEnumerator SpitCR()
	{
		animation.Play();
		yield return new WaitForSeconds(0.3f);

		SoundKit.instance.playSound(acSpit);
		yield return new WaitForSeconds(0.1f);


		Vector3 spitDir = transform.right;
		// The spawn point is launchOffset units ahead along right, with velocity launchVelocity
		// along the same axis.
		Singleton<ProjectileManager>.inst.Launch(spitDir * launchVelocity, transform.position + spitDir * launchOffset, _hitsToBreak);
	}
}

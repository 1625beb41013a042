/*
 * A creature that repeatedly casts a ray along its up axis. When the ray hits the layer mask, it
 * plays a jump animation, tweens to the hit point while rotating to the surface normal, and lands.
 * Child trigger events are hooked on enable and unhooked on disable or destruction, feeding hits
 * into Destroyable. Destruction disables the colliders, flashes, and plays the die clip for its
 * full length before recycling and spawning an explosion effect.
 */
using UnityEngine;
using System.Collections;

public class Spiker : MonoBehaviour 
{
	public LayerMask layerMask;
	public AudioClip acJump;

	private Animation _spikerAnimation;

	public float jumpSpeed = 1;
	public float offset = 0.1f;
	public float jumpWait = 1;
	
	private Flash						_flash;
	private float						_animJumpDuration;
	private float 						_animDieDuration;
	private Collider2D[] 				_colliders; 
	private Trigger2DEvents[] 			_triggers;
	private Destroyable					_destroyable;
	
	void Awake()
	{
		_destroyable = GetComponent<Destroyable>();
		_destroyable.onDestroy = DestroyHandler;
		_destroyable.onKillPlayer = KillPlayerHandler;

		_spikerAnimation = transform.FindChild("SpikerModel").animation;
		// Clip lengths are cached once, so the coroutines can wait exactly as long as the
		// animations run.
		_animDieDuration = _spikerAnimation.GetClip("die_unity").length;
		_animJumpDuration = _spikerAnimation.GetClip("Jump_unity").length;
		_flash = GetComponent<Flash>();

		_triggers =  GetComponentsInChildren<Trigger2DEvents>();
		_colliders = GetComponentsInChildren<Collider2D>();
	}

	void OnEnable()
	{

		rigidbody2D.velocity = Vector2.zero;

		for(int i=0; i< _colliders.Length; i++)
			_colliders[i].enabled = true;

		// Handlers are added on every enable and removed on disable. DestroyHandler removes them
		// too, but removing an absent delegate is a no-op, so no duplicates build up.
		for(int i=0; i< _triggers.Length; i++)
			_triggers[i].onTriggerEnter2D += OnTriggerEnter2D;
		

		StartCoroutine("SpikerCR");
	}

	void OnDisable()
	{
		_flash.Reset();

		for(int i=0; i< _colliders.Length; i++)
			_colliders[i].enabled = false;

		for(int i=0; i< _triggers.Length; i++)
			_triggers[i].onTriggerEnter2D -= OnTriggerEnter2D;

		StopCoroutine("SpikerCR");
	}

	IEnumerator SpikerCR()
	{
		_spikerAnimation.Play("exit_unity");


		while(true)
		{

			yield return new WaitForSeconds(jumpWait);
			// The ray starts 2×offset along up, which moves it off the surface the spiker rests
			// on, and reaches at most 50 units. A miss simply waits another jumpWait.
			RaycastHit2D hit = Physics2D.Raycast(transform.position + transform.up * 2.0f * offset, transform.up, 50, (int)layerMask); 
			
			
			if(hit.collider != null)
			{
				_spikerAnimation.Play("Jump_unity");

				yield return new WaitForSeconds(_animJumpDuration);

				SoundKit.instance.playSound(acJump, 0.9f);

				_spikerAnimation.Play("Fly_unity");
				
				// A normal of (0,1) gives 0, which the ±360 shift turns into -360. A normal of
				// (1,0) gives -90, wraps to 270, then shifts to 630. The facing is unchanged, but
				// the target value the Euler tween interpolates toward differs.
				float angle = Mathf.Rad2Deg*Mathf.Atan2(hit.normal.y, hit.normal.x) - 90;
				angle = Mathf.Repeat(angle, 360);
				angle += angle > 180 ? 360 : -360;
				

				// The spiker lands offset units out along the normal. Duration is distance over
				// jumpSpeed, so 5 units at speed 1 takes 5s.
				Vector3 destination = hit.point + hit.normal * offset;
				Vector3 dir = destination - (Vector3)transform.position;
				float duration = dir.magnitude / jumpSpeed;

			
				transform.positionTo(duration, destination, false);
				transform.eularAnglesTo(duration, new Vector3(0,0,angle), false);
							
				// Landing starts 0.1s before the tween ends so the animation overlaps the arrival.
				yield return new WaitForSeconds(duration - 0.1f);
				
				_spikerAnimation.Play("Land_unity");
				
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		_destroyable.EvaluateIncoming(other);
	}

	void DestroyHandler()
	{
		for(int i=0; i< _colliders.Length; i++)
			_colliders[i].enabled = false;
		for(int i=0; i< _triggers.Length; i++)
			_triggers[i].onTriggerEnter2D -= OnTriggerEnter2D;

		_flash.StartFlash();
		StopCoroutine("SpikerCR");
		StartCoroutine("SpikerDieCR");
	}

	void KillPlayerHandler()
	{
		_flash.StartFlash();
	}

	IEnumerator SpikerDieCR()
	{
		_spikerAnimation.Play("die_unity");
		yield return new WaitForSeconds(_animDieDuration);

		GetComponent<Recyclable>().Recycle();
		Singleton<FxManager>.inst.PlantExplodeFx(transform.position);
	}
}

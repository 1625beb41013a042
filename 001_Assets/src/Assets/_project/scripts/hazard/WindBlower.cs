/*
 * Wind hazard that pushes or pulls the player while they are inside its wind trigger zone.
 * SetIsPush picks the direction and activates the matching pair of particle effects. The child
 * trigger's enter and exit events set or clear the shared PlayerWindForce value. OnDisable clears
 * that value if the player was still inside, so the force does not linger after recycling.
 * UpdateDistance raycasts forward to size every WindDistance child to the nearest obstacle. The
 * root collider is a separate kill trigger routed through Destroyable.
 */
using UnityEngine;

public class WindBlower : MonoBehaviour 
{
	public LayerMask windHitMask;
	private ParticleSystem _psAttract, _psTurbAttract, _psPush, _psTurbPush;
	private Collider2D 			_windTrigger, _killTrigger;

	public float force = 1;

	private bool 				_isPush;
	private Flash 				_flash;
	private Recyclable			_recyclable;
	private bool				_playerInZone;
	private Destroyable			_destroyable;

	private WindDistance[]		_windDistance;
	
	void Awake()
	{

		_destroyable = GetComponent<Destroyable>();
		_destroyable.onDestroy = DestroyHandler;

		_destroyable.onKillPlayer = KillPlayerHandler;

		_killTrigger = GetComponent<Collider2D>();

		_psAttract = transform.FindChild("fx_attract").GetComponentInChildren<ParticleSystem>();
		_psTurbAttract = transform.FindChild("fx_turbulencesAttract").GetComponentInChildren<ParticleSystem>();
	
		_psPush = transform.FindChild("fx_push").GetComponentInChildren<ParticleSystem>();
		_psTurbPush = transform.FindChild("fx_turbulencesPush").GetComponentInChildren<ParticleSystem>();

		_flash = GetComponent<Flash>();

		_recyclable = GetComponent<Recyclable>();

		_windTrigger = transform.FindChild("windTrigger").GetComponentInChildren<Collider2D>();

		_windDistance = GetComponentsInChildren<WindDistance>();
		var trigger = _windTrigger.GetComponent<Trigger2DEvents>();
	
		trigger.onTriggerEnter2D += OnWindZoneEnter;
		trigger.onTriggerExit2D += OnWindZoneExit;
	}
	
	public void SetIsPush(bool isPush)
	{
		_isPush = isPush;
		
		_psPush.gameObject.SetActive(isPush);
		_psTurbPush.gameObject.SetActive(isPush);

		_psAttract.gameObject.SetActive(!_isPush);
		_psTurbAttract.gameObject.SetActive(!_isPush);
	}

	void OnWindZoneEnter(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			_playerInZone = true;
			// Push blows along local right and attract along negative right; force scales the unit
			// vector, so force 2 gives a magnitude of 2.
			Vector2 direction = _isPush ? (Vector2)transform.right.normalized : (Vector2)(-transform.right.normalized);
			Singleton<PlayerWindForce>.inst.windForce = direction * force;
		}
	}

	void OnWindZoneExit(Collider2D other)
	{
		if(other.CompareTag("Player"))
		{
			_playerInZone = false;
			Singleton<PlayerWindForce>.inst.windForce = Vector2.zero;
		}
	}

	void OnEnable()
	{

		_killTrigger.enabled = true;
		_playerInZone = false;


	}

	void OnDisable()
	{
		_flash.Reset();
		StopCoroutine("FlashCR");
		StopCoroutine("UpdateDistanceCR");

		if(_playerInZone)
		{
			Singleton<PlayerWindForce>.inst.windForce = Vector2.zero;
			_playerInZone = false;
		}
	}

	public void UpdateDistance()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position + transform.right * 0.5f, transform.right, 10, (int)windHitMask);
		
		if(hit.collider != null)
		{
			for(int i=0; i< _windDistance.Length; i++)
			{
				// The distance extends past the hit by 1.2 when pushing and 0.5 when attracting; a
				// hit at 4 gives 5.2 or 4.5. With no hit within 10 units, the distances stay
				// unchanged.
				_windDistance[i].distance = hit.distance + (_isPush ? 1.2f : 0.5f);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		_destroyable.EvaluateIncoming(other);
	}

	void DestroyHandler()
	{
		_killTrigger.enabled = false;

		_flash.StartFlash(()=>{
			Singleton<FxManager>.inst.PlantExplodeFx(transform.position);
			_recyclable.Recycle();
		});
	}

	void KillPlayerHandler()
	{
		_killTrigger.enabled = false;
		_flash.StartFlash();
	}
}

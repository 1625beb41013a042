/*
 * Sizes a plant obstacle to the free room in front of it and handles its death and player-kill
 * visuals. On enable, a coroutine waits two frames. It then casts three rays, one along local
 * right and one 35 degrees to each side. If the shortest hit leaves too little room, it moves the
 * parent far below the level; otherwise it re-enables the sprites and collider and scales the
 * plant to fit. The required gap shrinks with height. Destroyable callbacks start the die or flash
 * coroutines, and OnDisable stops every coroutine and disables the collider.
 */
using UnityEngine;
using System.Collections;

public class ObstaclePlant : MonoBehaviour 
{
	public static int	layerMask; 
	private static float minGap  = 1.3f;
	private static float maxGap = 2.5f;

	private static float startGapShrink = 100.0f;
	private static float gapShrinkRange = 100.0f;

	private SpriteRenderer[]	_sprts;
	private Collider2D 			_collider;

	private float				_regularHeight;
	private float				_minHeight, _maxHeight;

	private Destroyable			_destroyable;
	
	void Awake()
	{
		_destroyable = GetComponent<Destroyable>();
		_destroyable.onDestroy = DestroyHandler;
		_destroyable.onKillPlayer = KillPlayerHandler;

		_sprts = GetComponentsInChildren<SpriteRenderer>();
		_collider = GetComponentInChildren<Collider2D>();

		// The collider's x size is taken as the unscaled plant height, which PlaceScaled later
		// divides by to get a scale factor.
		_regularHeight = _collider.bounds.size.x; 
		_minHeight = _regularHeight / 1.5f;
		_maxHeight = _regularHeight * 1.5f;
	}

	void OnEnable()
	{
		StartCoroutine("CheckForHitCR");
	}

	IEnumerator CheckForHitCR()
	{
		yield return null; //wait for both
		yield return null;

		// Lerp clamps, so below y 100 the gap is the 2.5 maximum and from y 200 up it is the 1.3
		// minimum; at y 150 progress is 0.5, giving 1.9.
		float shrinkProgress = (transform.position.y - startGapShrink) / gapShrinkRange;
		float spacing = Mathf.Lerp(maxGap, minGap, shrinkProgress);

		// 999 marks "no hit"; if no ray hits, the check passes and PlaceScaled caps the height at
		// the maximum.
		float space = 999;
		UpdateMinSpaceInDirection(transform.right, ref space);
		UpdateMinSpaceInDirection(Quaternion.Euler(0, 0, 35) * transform.right, ref space);
		UpdateMinSpaceInDirection(Quaternion.Euler(0, 0, -35) * transform.right, ref space);

		if(space < _minHeight + spacing)
		{
			RecycleOnPlace();
		}
		else
		{
			PlaceScaled(space, spacing);
		}

	}

	void UpdateMinSpaceInDirection(Vector3 direction, ref float space)
	{
		RaycastHit2D hit = Physics2D.Raycast	(transform.position + direction * 0.01f, direction, 30.0f,  layerMask);

		if(hit.collider != null)
		{
			space = Mathf.Min(space, ((Vector3)hit.point - transform.position).magnitude);
		}
	}

	void RecycleOnPlace()
	{
		if(transform.parent != null)
			transform.parent.position = new Vector3(0, -500, 0);
	}

	void PlaceScaled(float space, float spacing)
	{
		for(int i=0; i< _sprts.Length; i++)
			_sprts[i].material = Singleton<MaterialManager>.inst.spritesDefault;

		for(int i=0; i< _sprts.Length; i++)
			_sprts[i].enabled = true;

		_collider.enabled = true;

		// Example: space 3 and gap 1.9 give height 1.1, unless that exceeds 1.5 times the regular
		// height; the signs of the existing scale are kept so flipped plants stay flipped.
		float height = Mathf.Min(_maxHeight, space - spacing);
		float scale = height / _regularHeight;

		Vector2 signedScale = new Vector2(Mathf.Sign(transform.localScale.x), Mathf.Sign(transform.localScale.y));
		signedScale *= scale;
		transform.localScale = signedScale;
	}

	void OnDisable()
	{
		StopCoroutine("CheckForHitCR");
		StopCoroutine("DieCR");
		StopCoroutine("FlashCR");

		_collider.enabled = false;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		_destroyable.EvaluateIncoming(other);
	}

	void DestroyHandler()
	{
		_collider.enabled = false;
		StartCoroutine("DieCR");
	}

	void KillPlayerHandler()
	{
		_collider.enabled = false;
		StartCoroutine("FlashCR");
	}

	IEnumerator DieCR()
	{
		for(int i=0; i< _sprts.Length; i++)
			_sprts[i].material = Singleton<MaterialManager>.inst.spritesSolidColor;

		yield return new WaitForSeconds(0.12f);

		for(int i=0; i< _sprts.Length; i++)
			_sprts[i].enabled = false;

		Singleton<FxManager>.inst.PlantExplodeFx(transform.position);
	}

	IEnumerator FlashCR()
	{
		for(int i=0; i< _sprts.Length; i++)
			_sprts[i].material = Singleton<MaterialManager>.inst.spritesSolidColor;

		yield return new WaitForSeconds(0.12f);

		for(int i=0; i< _sprts.Length; i++)
			_sprts[i].material = Singleton<MaterialManager>.inst.spritesDefault;
	}
}

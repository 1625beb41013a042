/*
 * Runs a breakable item that is shown or hidden by enabling or disabling this component, not its
 * GameObject. Awake caches the child renderers, particle systems, audio source, own collider and
 * two named child triggers. OnEnable turns them all on and OnDisable turns them off. Touching a
 * trigger tagged as a left or right grow plant reports a hit and flashes the sprites solid. It
 * then spawns an explosion and disables the component, which hides everything through OnDisable.
 */
using UnityEngine;
using System.Collections;

public class FastStartDestroy : MonoBehaviour 
{
	SpriteRenderer[] _spriteRenderers;
	ParticleSystem[] _particleSystems;

	AudioSource _audio;

	Collider2D _collider;
	Collider2D _attractTrigger;
	Collider2D _animateTrigger;


	void Awake ()
	{
		_spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		_particleSystems = GetComponentsInChildren<ParticleSystem>();
		_audio = GetComponentInChildren<AudioSource>();
		_collider = collider2D;
		// Children named AttractTrigger and AnimateTrigger must exist; if FindChild returns null,
		// this line throws.
		_attractTrigger = transform.FindChild("AttractTrigger").GetComponent<Collider2D>();
		_animateTrigger = transform.FindChild("AnimateTrigger").GetComponent<Collider2D>();
	}

	void OnEnable ()
	{
		for (int i = 0; i < _spriteRenderers.Length; i++)
		{
			// Resets to the default sprite material, because DestroyCR leaves the solid-colour one
			// in place.
			_spriteRenderers[i].sharedMaterial = Singleton<MaterialManager>.inst.spritesDefault;
			_spriteRenderers[i].enabled = true;
		}

		for (int i = 0; i < _particleSystems.Length; i++)
		{
			_particleSystems[i].Play();
		}

		_collider.enabled = true;

		_attractTrigger.enabled = true;
		_animateTrigger.enabled = true;

		_audio.Play();
	}

	void OnDisable ()
	{
		for (int i = 0; i < _spriteRenderers.Length; i++)
		{
			_spriteRenderers[i].enabled = false;
		}

		for (int i = 0; i < _particleSystems.Length; i++)
		{
			_particleSystems[i].Stop();
		}

		_collider.enabled = false;

		_attractTrigger.enabled = false;
		_animateTrigger.enabled = false;

		_audio.Stop();

		// Disabling a component does not stop its coroutines, so a pending destroy is cancelled
		// here to keep the explosion from firing later.
		StopCoroutine("DestroyCR");
	}

	void OnTriggerEnter2D (Collider2D other)
	{
		bool isLeftPlant = other.CompareTag("GrowPlantLeft");
		bool isRightPlant = other.CompareTag("GrowPlantRight");

		if (isLeftPlant || isRightPlant)
		{
			if (isLeftPlant)
			{
				EventManager.FireItemHit(KillType.GrowPlantLeft, 0.9f);
			}
			else if (isRightPlant)
			{
				EventManager.FireItemHit(KillType.GrowPlantRight, 0.9f);
			}

			// Started by name so that OnDisable can stop it with the same string.
			StartCoroutine("DestroyCR");
		}
	}

	IEnumerator DestroyCR ()
	{
		for (int i = 0; i < _spriteRenderers.Length; i++)
		{
			_spriteRenderers[i].sharedMaterial = Singleton<MaterialManager>.inst.spritesSolidColor;
		}

		yield return new WaitForSeconds(0.12f);

		Singleton<FxManager>.inst.RockExplodeFx(transform.position);

		enabled = false;
	}
}

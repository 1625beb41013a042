/*
 * Keeps the death particle effect prewarmed but inactive. Explode activates it and its first child
 * and plays it with its children, and disabling this component stops and hides it again.
 */
using UnityEngine;

public class PlayerParticles : MonoBehaviour
{
	ParticleSystem _psPlayerDies;


	void Awake()
	{
		_psPlayerDies = transform.FindChild( "prefab_fx_jellyDies" ).GetComponent<ParticleSystem>();
		_psPlayerDies.Prewarm();

		DeactivateParticles();
	}


	void OnEnable()
	{}


	void OnDisable()
	{
		_psPlayerDies.Stop();
		DeactivateParticles();
	}


	void DeactivateParticles()
	{
		_psPlayerDies.transform.GetChild(0).gameObject.SetActive( false );
		_psPlayerDies.gameObject.SetActive( false );
	}

	public void Explode()
	{
		_psPlayerDies.gameObject.SetActive( true );
		_psPlayerDies.transform.GetChild(0).gameObject.SetActive( true );
		_psPlayerDies.Play( true );
	}
}

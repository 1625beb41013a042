/*
 * Plays particle effects for bounces, rock landings and sliding on mud or ice. Each slide effect
 * stops slideDuration seconds after its latest start.
 */
using UnityEngine;
using System.Collections;

public class CollisionFxManager : Singleton<CollisionFxManager> {

	public ParticleSystem psBounce;
	public ParticleSystem psRockLand;
	public ParticleSystem psMud;
	public ParticleSystem psIce;

	public float slideDuration = 0.5f;

	protected CollisionFxManager() {
	}

	public void PlayBounce() {
		Play(psBounce);
	}

	public void PlayRockLand() {
		Play(psRockLand);
	}

	public void StartMud() {
		Play(psMud);
		StopCoroutine("StopMudCR");
		// Stopping the pending coroutine first lets repeated starts extend the slide, so an
		// earlier timer cannot cut it short.
		StartCoroutine("StopMudCR");
	}

	public void StartIce() {
		Play(psIce);
		StopCoroutine("StopIceCR");
		StartCoroutine("StopIceCR");
	}

	private void Play(ParticleSystem ps) {
		if(ps != null) {
			// Stopping before playing restarts an effect that is already running.
			ps.Stop();
			ps.Play();
		}
	}

	private void Stop(ParticleSystem ps) {
		if(ps != null) {
			ps.Stop();
		}
	}

	private IEnumerator StopMudCR() {
		yield return new WaitForSeconds(slideDuration);
		Stop(psMud);
	}

	private IEnumerator StopIceCR() {
		yield return new WaitForSeconds(slideDuration);
		Stop(psIce);
	}
}

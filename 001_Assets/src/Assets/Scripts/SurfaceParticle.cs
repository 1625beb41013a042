/*
 * Restarts a child particle system as a surface effect. Play runs StartFxCR, which resets the
 * system, waits two frames, emits one particle and restores the saved emission rate. Stop halts
 * that coroutine, optionally emits a final particle and zeroes emission. Game cleanup deactivates
 * and clears it.
 */
using UnityEngine;
using System.Collections;

public class SurfaceParticle : MonoBehaviour {
	public bool emitOnStop;
	private ParticleSystem _ps;
	private float _orginalEmissionRate;
	
	public bool isPlaying { get; private set; }
	
	void Awake()
	{
		_ps = GetComponentInChildren<ParticleSystem>();
		// Saved because Stop sets the rate to zero and StartFxCR has to restore it.
		_orginalEmissionRate = _ps.emissionRate;
		EventManager.onGameCleanup += OnGameCleanup;
	}

	void OnDestroy()
	{
		EventManager.onGameCleanup -= OnGameCleanup;
	}
	
	void OnGameCleanup ()
	{
		this._ps.gameObject.SetActive(false);
		this._ps.Clear();
		this._ps.Stop();
	}
	
	public void Play() 
    {
		if(isPlaying) return;
        StartCoroutine("StartFxCR");
	}
	
	public void Stop() 
    {
		if (!isPlaying) return;
		isPlaying = false;

		StopCoroutine("StartFxCR");
        if(emitOnStop)
            _ps.Emit(1);
        
        _ps.emissionRate = 0;
        _ps.Stop();

	}
	
	IEnumerator StartFxCR()
	{
        isPlaying = true;
        this._ps.gameObject.SetActive(false);
        this._ps.Clear();
        this._ps.Stop();

        yield return null;
        this._ps.gameObject.SetActive(true);
        yield return null;
        this._ps.Emit(1);
        this._ps.emissionRate = 0;
        this._ps.Play();
        this._ps.emissionRate = _orginalEmissionRate;
	}
}

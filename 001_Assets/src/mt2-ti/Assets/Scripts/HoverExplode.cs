/*
 * Plays a hover machine explosion when the intro starts. The parts appear with a looping machine
 * sound, burst outward under physics after explodeDelay, and are hidden three seconds later. Awake
 * records each child Rigidbody2D's starting world pose. Reset uses those poses to put the parts
 * back, hidden and kinematic, whenever the object is disabled or the game cleans up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HoverExplode : MonoBehaviour
{
	public float explodeDelay = 3f;
    public float explodePower = 1f;
    public ParticleSystem psExplode;

    public Vector2 angularVelocityRange = new Vector2(-1f, 1f);

    public AudioClip acExplode;
    public AudioClip acMachine;

    /// <summary>
    /// GetComponentsInChildren also searches this object itself, so a Rigidbody2D on the root is
    /// included.
    /// </summary>
    Rigidbody2D[] _partBodies;

    List<Vector3> _originalPositions;
    List<Quaternion> _originalRotations;
    SoundKit.SKSound _sndMachine;

    void Awake()
    {
        _partBodies = GetComponentsInChildren<Rigidbody2D>();
        _originalPositions = new List<Vector3>();
        _originalRotations = new List<Quaternion>();

        for (int i = 0; i < _partBodies.Length; i++)
        {
            _originalPositions.Add(_partBodies[i].transform.position);
            _originalRotations.Add(_partBodies[i].transform.rotation);
        }
    }

    void Start()
    {
        psExplode.Prewarm();
    }

    void OnEnable()
    {
        EventManager.onIntroStart += OnIntroStart;
        EventManager.onGameCleanup += OnGameCleanup;
    }

    void OnDisable()
    {
        EventManager.onIntroStart -= OnIntroStart;
        EventManager.onGameCleanup -= OnGameCleanup;
        Reset();
        // The coroutine is started by its name, so it is stopped by that name as well.
        StopCoroutine("IntroCR"); 
    }

    void OnGameCleanup()
    {
        Reset();
        StopCoroutine("IntroCR"); 
    }

    void OnIntroStart()
    {
        StartCoroutine("IntroCR");
    }

    /// <summary>
    /// Restores the recorded initial state and stops the machine sound if one has been started.
    /// </summary>
    void Reset()
    {
        psExplode.Prewarm();
        if (_sndMachine != null)
        {
            _sndMachine.stop();
        }

        for (int i = 0; i < _partBodies.Length; i++)
        {
            _partBodies[i].isKinematic = true;
            _partBodies[i].gameObject.SetActive(false);
            _partBodies[i].transform.position = _originalPositions[i];
            _partBodies[i].transform.rotation = _originalRotations[i];
        }
    }

    IEnumerator IntroCR()
    {
        _sndMachine = SoundKit.instance.playSoundLooped(acMachine);

        for (int i = 0; i < _partBodies.Length; i++)
        {
            _partBodies[i].gameObject.SetActive(true);
        }
        
        yield return new WaitForSeconds(explodeDelay);

        Singleton<GameCameraModel>.inst.Shake(Vector2.up, .2f, .5f);
        _sndMachine.fadeOutAndStop(.5f);

        psExplode.Play();
        SoundKit.instance.playSound(acExplode);
        
        for (int i = 0; i < _partBodies.Length; i++)
        {
            _partBodies[i].gameObject.SetActive(true);
            _partBodies[i].isKinematic = false;

            // A mostly upward burst: x in -0.3 to 0.3 and y in 0.5 to 2, scaled by explodePower.
            // Power 2 gives an upward speed of 1 to 4.
            Vector2 force = new Vector2(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(0.5f, 2f));
            force *= explodePower;

            _partBodies[i].velocity = force;
            _partBodies[i].angularVelocity = UnityEngine.Random.Range(angularVelocityRange.x, angularVelocityRange.y);
        }

        // Parts stay visible for three seconds after the burst. Their poses are restored only by
        // Reset.
        yield return new WaitForSeconds(3f);

        for (int i = 0; i < _partBodies.Length; i++)
        {
            _partBodies[i].gameObject.SetActive(false);
        }
    }
}

using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Responsible for moving and updating a plant
/// </summary>
public class GrowBonesPlant : MonoBehaviour
{
    public float colliderWidth = 0.1f;

    /// <summary>
    /// Whether the line runs along the left side of the screen,
    /// used to pick which wall to follow and which way to offset from it.
    /// </summary>
    public bool isLeft = true;

    /// <summary>
    /// Start height of the plant's tip
    /// </summary>
    public float startHeight = -20;

    /// <summary>
    /// The Speed of the plant as it moves along its path
    /// </summary>
    public float gameSpeed = 5f;

    /// <summary>
    /// Speed to start at
    /// </summary>
    public float introSpeed = 10f;

    /// <summary>
    /// Speed to catch up or escape when too far one way or another
    /// </summary>
    public float catchUpSpeed = 3f;

    /// <summary>
    /// The height at which the plant will stop going faster
    /// </summary>
    public float topSpeedHeight = 200;

    /// <summary>
    /// The distance from the wall that the plant moves along
    /// </summary>
    public float wallOffset = 0.25f;

    /// <summary>
    /// The distance from center of our screen that the plant will try to hover
    /// </summary>
    public float introOffset = 1f;

    /// <summary>
    /// Amplitude of the sinusoidal motion
    /// </summary>
    public float sinAmplitude = 0.2f;

    /// <summary>
    /// Relative frequency of the sinusoidal motion
    /// </summary>
    public float sinFrequency = 1;

    /// <summary>
    /// The min and max distance to play with when setting where the plant will stop trying so hard to follow the wall
    /// </summary>
    public Vector2 sneakDistance = Vector2.one;

    float _sneakDistance;

    /// <summary>
    /// Exposed as a property so it can be tweened
    /// </summary>
    public float speed { get; set; }

    /// <summary>
    /// The spine center
    /// </summary>
    BoneLine _boneLine;

    /// <summary>
    /// A list of points that make up the spine points
    /// </summary>
    Vector2[] _points;
    
    /// <summary>
    /// A buffer we use to be able to work from bottom to top but eventually reverse the order,
    /// because the line points run from top to bottom
    /// </summary>
    Vector2[] _reverseBuffer;

    /// <summary>
    /// Triggers that cause the player to die
    /// </summary>
    Transform[] _killTriggers;

    /// <summary>
    /// The height at which the bones are currently located at,
    /// will constantly increase according to the speed
    /// </summary>
    float _top;

    /// <summary>
    /// The amount of height per bone
    /// </summary>
    float _stepSize;

    GoTween _toGameOverSpeedTween, _toRegularSpeedTween, _toFastSpeedTween;
    bool _isFastSpeed, _isGameSpeedA;
    bool _isHitWait;
    float _gameSpeedMult;
    float _maxHeight;
    AudioSource _asGrowing;
    Renderer _renderer;
    BoxCollider2D _solidCollider;
    Texture _texOriginal;
    Flash _flash;
    float _wallOffset;
    public ZoneWallDataManager zoneWallDataManager;
    delegate float WallSampleDelegate(float height);
    WallSampleDelegate _wallSampleHandler = delegate(float a) { return 0; };
    float _angleSpeedMult = 1;

    [Header("Pipes")]
    public float pipeStart = -50;
    public float pipeEnd = 1;
    public float pipeBlendHeight = 3;
    public float pressureStartHeight = 5;

    void Awake()
    {
        _boneLine = GetComponent<BoneLine>();
        _asGrowing = GetComponentInChildren<AudioSource>();
        _flash = GetComponent<Flash>();
        _renderer = GetComponentInChildren<Renderer>();
        _texOriginal = _renderer.sharedMaterial.mainTexture;

        //Events
        EventManager.onMainMenu += OnGameCleanup;
        EventManager.onGameCleanup += OnGameCleanup;
        EventManager.onIntroStart += OnIntroStart;
        EventManager.onLaunch += OnLaunch;
        EventManager.onGameOver += OnGameOver;
        EventManager.onItemHit += OnItemHit;
    }

    void OnItemHit(KillType killType, float value)
    {
        bool isOurPlant = (killType == KillType.GrowPlantLeft && isLeft) || (killType == KillType.GrowPlantRight && !isLeft);
        if (isOurPlant)
        {
            // A hit value of exactly 0.9 flashes the plant, and HitWaitCR treats the same value as
            // the one case that keeps the original texture.
            if (value == 0.9f)
                _flash.StartFlash();

            // While catching up at fast speed, hits do not pause the plant.
            if (!_isFastSpeed)
                StartCoroutine("HitWaitCR", value);
        }
    }

    public Texture texJellyPlant;
    IEnumerator HitWaitCR(float duration)
    {
        _isHitWait = true;
        _toRegularSpeedTween.destroy();
        ToStandstill(0.15f);

		if (duration != 0.9f)
			_renderer.sharedMaterial.mainTexture = texJellyPlant;
		// The jelly texture stays on for the whole pause, except for a 0.9 hit.
		yield return new WaitForSeconds(duration);
		if (duration != 0.9f)
		_renderer.sharedMaterial.mainTexture = _texOriginal;

        _isHitWait = false;
        // Clearing the flag makes the next ToGameSpeed ease toward the full game speed rather than
        // toward a stop.
        _isGameSpeedA = false;
        ToGameSpeed();
    }

    /// <summary>
    /// Kill triggers make up the top part of the line, check this plus tip to see if the plant has died 
    /// </summary>
    void Start()
    {
        // The triggers cover the top third of the bones. Start and FixedUpdate index the first
        // trigger and _points[last - 2], so nBones must be at least 3.
        _killTriggers = new Transform[_boneLine.nBones / 3];
        for (int i = 0; i < _killTriggers.Length; i++)
        {
            //Make trigger
            GameObject go = new GameObject("KillTrigger");
            go.transform.parent = transform;
            BoxCollider2D bc = go.AddComponent<BoxCollider2D>();
            bc.tag = isLeft ? "GrowPlantLeft" : "GrowPlantRight";
            GrowPlantTrigger pt = go.AddComponent<GrowPlantTrigger>();
            pt.killType = isLeft ? KillType.GrowPlantLeft : KillType.GrowPlantRight;
            bc.size = new Vector2(colliderWidth, _boneLine.boneLength);
            bc.center = new Vector2(0, 0.5f);
            bc.isTrigger = true;
            bc.enabled = false;

            _killTriggers[i] = bc.transform;

            // A kinematic body lets FixedUpdate place each trigger with MovePosition and
            // MoveRotation without gravity acting on it.
            Rigidbody2D rb = _killTriggers[i].gameObject.AddComponent<Rigidbody2D>();
            rb.isKinematic = true;
            rb.gravityScale = 0;
        }

        //Make sound
        if (_asGrowing != null)
        {
            // Trigger 0 sits at the head, so the growing sound follows the tip.
            _asGrowing.transform.parent = _killTriggers[0].transform;
            _asGrowing.transform.position = _killTriggers[0].transform.position;
            _asGrowing.transform.SetZ(-8);
        }

        //Make the end of the plant a solid to push the player around
        _solidCollider = _killTriggers[0].gameObject.AddComponent<BoxCollider2D>();
        _solidCollider.size = new Vector2(colliderWidth, _boneLine.boneLength);
        _solidCollider.center = new Vector2(0, 0.5f);
        _solidCollider.enabled = false;

        _points = new Vector2[_boneLine.nBones];
        _reverseBuffer = new Vector2[_boneLine.nBones];
        _stepSize = _boneLine.boneLength;

        if (isLeft)
            _wallSampleHandler = SampleWallLeft;
        else
            _wallSampleHandler = SampleWallRight;

        // The offset sign flips on the right side so the path always sits inward from the wall it
        // follows.
        _wallOffset = isLeft ? wallOffset : -wallOffset;
    }

    void OnEnable()
    {
        _renderer.enabled = true;
    }

    void OnDisable()
    {
        _renderer.enabled = false;
        EnableColliders(false);
    }

    public void EnableColliders(bool isEnabled)
    {
        if (_solidCollider != null)
            _solidCollider.enabled = isEnabled;

        if (_killTriggers != null)
            for (int i = 0; i < _killTriggers.Length; i++)
                _killTriggers[i].collider2D.enabled = isEnabled;
    }

    void OnIntroStart()
    {
        StartCoroutine("IntroCR");
    }

    void OnGameOver(KillType killType)
    {
        bool isOurPlant = (killType == KillType.GrowPlantLeft && isLeft) || (killType == KillType.GrowPlantRight && !isLeft);
        if (isOurPlant)
            _flash.StartFlash();

        _isHitWait = false;
        StopCoroutine("CheckSpeedUpdateCR");
        StopCoroutine("SneakDistanceCR");
        StopCoroutine("HitWaitCR");
        _renderer.sharedMaterial.mainTexture = _texOriginal;
        ToStandstill(5);
    }

    void OnGameCleanup()
    {
        _flash.Reset();

        SessionData.onHeightReached -= OnCurrentMaxHeightChanged;

        if(_toRegularSpeedTween != null)
            _toRegularSpeedTween.destroy();

        if (_toFastSpeedTween != null)
            _toFastSpeedTween.destroy();

        if (_toGameOverSpeedTween != null)
            _toGameOverSpeedTween.destroy();

        _top = startHeight;
        speed = 0;
        _maxHeight = 0;
        _angleSpeedMult = 1;
        StopCoroutine("CheckSpeedUpdateCR");
        StopCoroutine("SneakDistanceCR");
        StopCoroutine("IntroCR");
        _sneakDistance = UnityEngine.Random.Range(sneakDistance.x, sneakDistance.y);
    }

    void OnLaunch()
    {
        SessionData.onHeightReached += OnCurrentMaxHeightChanged;
    }

    void OnCurrentMaxHeightChanged(float maxHeight)
    {
        _maxHeight = maxHeight; 
        
        // Below the pressure height the multiplier is 0, so game speed stays at zero. Above it,
        // for example, maxHeight 100 with topSpeedHeight 200 gives Lerp(0.1, 1, 0.5) = 0.55. Lerp
        // clamps, so it is 1 from topSpeedHeight on.
        _gameSpeedMult = (maxHeight > pressureStartHeight)
            ? Mathf.Lerp(0.1f, 1f, maxHeight / topSpeedHeight)
            : 0;
    }

    public void CatchUpShortcut(int height)
    {
        _top = height - 10;
    }

    void ToFastSpeed()
    {
        _isFastSpeed = true;

        if (_toRegularSpeedTween != null)
            _toRegularSpeedTween.destroy();

        _toFastSpeedTween = Go.to(this, 1, new GoTweenConfig().floatProp("speed", catchUpSpeed).setEaseType(GoEaseType.CubicOut));
        _asGrowing.volume = 0.2f;
    }

    /// <summary>
    /// Each call flips _isGameSpeedA, and the tween's completion calls back here. Speed therefore
    /// pulses between 0 and gameSpeed * _gameSpeedMult, one leg per duration.
    /// </summary>
    void ToGameSpeed(float duration = 1)
    {
        float newSpeed = _isGameSpeedA ? 0 : gameSpeed;
        newSpeed *= _gameSpeedMult;
        _isGameSpeedA = !_isGameSpeedA;
        _isFastSpeed = false;

        if (_toFastSpeedTween != null)
            _toFastSpeedTween.destroy();

        _toRegularSpeedTween = Go.to(this, duration, 
            new GoTweenConfig().floatProp("speed", newSpeed)
                .setEaseType(GoEaseType.CubicOut)
                .onComplete(OnTweenGameSpeedComplete));

        // The sound plays only on the leg that speeds up and is silent on the leg that eases to a
        // stop.
        _asGrowing.volume = _isGameSpeedA ? 1 : 0;
    }

    void ToStandstill(float duration)
    {
        if (_toFastSpeedTween != null)
            _toFastSpeedTween.destroy();

        if (_toRegularSpeedTween != null)
            _toRegularSpeedTween.destroy();

        // This tween has no completion callback, so it ends the game-speed pulsing.
        _toGameOverSpeedTween = Go.to(this, duration, new GoTweenConfig().floatProp("speed", 0).setEaseType(GoEaseType.CubicOut));
        _asGrowing.volume = 0;
    }

    
    void OnTweenGameSpeedComplete(AbstractGoTween tween)
    {
        ToGameSpeed();
    }

    void Update()
    {
        UpdateGrow();
        UpdateVisual();
    }

    public float introWaitDuration = 1;
    public float introMoveDuration = 0.5f;
    IEnumerator IntroCR()
    {
        speed = 0;
        yield return new WaitForSeconds(introWaitDuration);
        speed = introSpeed;
        _isFastSpeed = true;
        _isHitWait = false;
        yield return new WaitForSeconds(introMoveDuration);
        // Setting the flag first makes the first leg after the intro ease from introSpeed down to
        // 0.
        _isGameSpeedA = true;
        ToGameSpeed(0.5f);
        StartCoroutine("CheckSpeedUpdateCR");
        StartCoroutine("SneakDistanceCR");
    }

    IEnumerator CheckSpeedUpdateCR()
    {
        while (true)
        {
            // The plant goes fast only when its tip is more than _sneakDistance below the max
            // height. It never does this during a hit pause.
            if (_top < _maxHeight - _sneakDistance && !_isFastSpeed && !_isHitWait)
            {
                ToFastSpeed();
            }
            if (_top > _maxHeight - _sneakDistance && _isFastSpeed)
            {
                // Setting the flag makes the 0.12 s tween brake toward 0 before the regular
                // pulsing resumes.
                _isGameSpeedA = true;
                ToGameSpeed(0.12f);
            }

            yield return null;
        }
    }

    IEnumerator SneakDistanceCR()
    {
        while (true)
        {
            // A new random margin every two seconds varies how closely the plant trails the
            // height.
            _sneakDistance = UnityEngine.Random.Range(sneakDistance.x, sneakDistance.y);
            yield return new WaitForSeconds(2);
        }
    }

    void UpdateGrow()
    {
        // _angleSpeedMult from FixedUpdate slows growth while the head leans sideways.
        _top += Time.deltaTime * speed * _angleSpeedMult;
    }

    void UpdateVisual()
    {
        PopulatePlantLine();
        _boneLine.UpdateLine(_points);
    }

    /// <summary>
    /// Builds the spine from the head downward, placing each point exactly _stepSize from the one
    /// before it. The head goes into _points[last], and lower points go into lower indices.
    /// </summary>
    void PopulatePlantLine()
    {
        int last = _points.Length - 1;

        //Set head
        _reverseBuffer[0] = new Vector2(GetWallTarget(_top) + GetOffsetSin(_top), _top);
        _points[last] = _reverseBuffer[0];

        float yBuffer = _top;
        for (int i = 0; i < last; ++i)
        {
            // Each point aims at the wall target half a step below the previous point. The unit
            // step then lets the spine bend toward the wall while keeping a constant bone length.
            var up = yBuffer - _stepSize / 2;
            var wallTarget = GetWallTarget(up) + GetOffsetSin(up);
            var target = new Vector2(wallTarget, up);
            var diff = target - _reverseBuffer[i];
            var buffer = _reverseBuffer[i] + diff.normalized * _stepSize;
            yBuffer = buffer.y;
            _reverseBuffer[i + 1] = buffer;

            _points[last - i - 1] = _reverseBuffer[i + 1];
        }
    }

    void FixedUpdate()
    {
        int last = _points.Length - 1;
        Vector2 buffer = Vector2.zero;
        for (int i = 0; i < _killTriggers.Length; i++)
        {
            // Trigger i spans from _points[last - i - 1] up to _points[last - i]. The -90 turns
            // the Atan2 angle, which is measured from the x axis, so the collider's local up
            // follows the bone.
            buffer = _points[last - i] - _points[last - i - 1];
            _killTriggers[i].rigidbody2D.MovePosition(_points[last - i - 1]);
            _killTriggers[i].rigidbody2D.MoveRotation(Mathf.Atan2(buffer.y, buffer.x) * Mathf.Rad2Deg - 90);
        }

        buffer = _points[last - 1] - _points[last - 2];
        // The segment is not normalized, so the dot scales with _stepSize. With a step of 1, a
        // vertical bone gives 1.3, clamped to 1, and a horizontal bone gives 0.3, clamped to 0.5.
        _angleSpeedMult = Mathf.Clamp(Vector2.Dot(buffer, Vector2.up) + 0.3f, 0.5f, 1f);
    }

    /// <summary>
    /// Outside the pipe plus its blend zones the plant follows the wall. Inside the pipe it holds
    /// introOffset, and in each blend zone it lerps between the two.
    /// </summary>
    float GetWallTarget(float height)
    {
        float wall = 0;

        //Check pipes
        if (height > pipeEnd + pipeBlendHeight || height < pipeStart - pipeBlendHeight)
            wall = _wallSampleHandler(height) + _wallOffset; //Side path
        else if (height > pipeEnd && height < pipeEnd + pipeBlendHeight)
        {
            // With pipeEnd 1 and pipeBlendHeight 3, a height of 2.5 gives a blend of 0.5, halfway
            // from introOffset to the wall.
            float blend = (height - pipeEnd) / pipeBlendHeight;
            wall = Mathf.Lerp(introOffset, _wallSampleHandler(height) + _wallOffset, blend);
        }
        else if (height < pipeStart && height > pipeStart - pipeBlendHeight)
        {
            // The blend runs from 0 at pipeStart - pipeBlendHeight, which is at the wall, to 1 at
            // pipeStart, which is at introOffset.
            float blend = (height - pipeStart + pipeBlendHeight) / pipeBlendHeight;
            wall = Mathf.Lerp(_wallSampleHandler(height) + _wallOffset, introOffset, blend);
        }
        else
            wall = introOffset;

        return wall;
    }

    float SampleWallLeft(float height)
    {
        return zoneWallDataManager.GetXLeft(height);
    }

    float SampleWallRight(float height)
    {
        return zoneWallDataManager.GetXRight(height);
    }

    float GetOffsetSin(float height)
    {
        // The phase drifts with Time.time, so the line keeps swaying even when speed is 0.
        return Mathf.Sin(height * sinFrequency + Time.time * 0.2f) * sinAmplitude;
    }
}

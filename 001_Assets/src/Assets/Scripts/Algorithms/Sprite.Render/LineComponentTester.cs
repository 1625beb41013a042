/*
 * Drives a LineComponent on the same object for testing: it spawns evenly spaced handle transforms
 * under this object, copies their positions into the component's line as points, and offers
 * on-screen buttons to generate, clear and switch between static and dynamic modes. Awake caches
 * the component, and Start configures it, hides the source sprite and builds the handles. Each
 * frame Update calls _updateHandler. That handler stays empty until ToggleDynamic sets dynamic
 * mode, after which it re-reads the handles every frame. The handle count and spread are rebuilt
 * whenever the public settings change.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(LineComponent))]
public class LineComponentTester : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public bool flipX;
    public bool flipY;

    public int numHandles = 2;
    public float width = 10;
    public bool isSinusUpdate = true;


    /// <summary>
    /// Cached in Awake, and looked up again in Start if still null.
    /// </summary>
    LineComponent _lineComponent;
    Line _line;
    List<Transform> _handles;

    /// <summary>
    /// Copies of numHandles and width from the last build, compared each update to detect inspector
    /// changes.
    /// </summary>
    int _numHandles;
    float _width;
    /// <summary>
    /// Reused buffer of handle positions, reallocated only when the handle count changes.
    /// </summary>
    Vector2[] _points;

    /// <summary>
    /// Starts as a no-op, so nothing runs per frame until ApplyDynamic swaps in UpdateHandles.
    /// </summary>
    System.Action _updateHandler = () => {};
    
    void Awake()
    {
        _lineComponent = GetComponent<LineComponent>();
    }

    void Start()
    {
        // maybe been pooled
        if (_lineComponent == null)
        {
            _lineComponent = GetComponent<LineComponent>();
            if (_lineComponent == null) _lineComponent = GetComponentInChildren<LineComponent>();
            if (_lineComponent == null) Debug.LogError("LineComponentTester: _lineComponent is null", this);
        }

        // Init runs only when a source sprite is assigned; without it the component is used as
        // already set up.
        if (spriteRenderer != null)
            _lineComponent.Init(spriteRenderer);

        _lineComponent.flipX = flipX;
        _lineComponent.flipY = flipY;

        // The source sprite only supplies data to Init, so it is hidden to avoid drawing it twice.
        if (spriteRenderer != null)
        spriteRenderer.enabled = false;

        _line = _lineComponent.line;

        BuildHandles();
    }

    void BuildHandles()
    {
        // On the first call _numHandles is still 0, so this loop does not touch the null _handles
        // list.
        for (int i = _numHandles-1; i >= 0; i--)
        {
            DestroyImmediate(_handles[i].gameObject);
        }
        if (_handles != null) _handles.Clear();

        _numHandles = numHandles;
        _width = width;

        _handles = new List<Transform>();
        // Spreads the handles evenly across the width, centred on zero. With width 10 and 2
        // handles the step is 10 and the handles sit at x = -5 and 5. Mathf.Max avoids dividing by
        // zero when there is one handle.
        float handleStep = _width / Mathf.Max(1, _numHandles-1);
        float handleStart = -_width / 2;
        for (var i = 0; i < _numHandles; i++)
        {
            var handle = new GameObject("Handle " + i.ToString("00")).transform;
            handle.position = new Vector3(handleStart + i * handleStep, 0, 0);
            handle.parent = this.transform;
            _handles.Add(handle);
        }
    }


    void Update()
    {
        _updateHandler();
    }

    void UpdateHandles()
    {
        // A rebuild only happens for at least two handles, since a line needs two points.
        if (numHandles >= 2)
        {
            if (_numHandles != numHandles || _width != width)
            {
                BuildHandles();
            }
        }

        if (_lineComponent.isDynamic && isSinusUpdate)
        {
            // In dynamic mode each handle bobs with y = sin(x + time), which moves the line every
            // frame.
            for (var i = 0; i < _handles.Count; i++) _handles[i].SetY(Mathf.Sin(_handles[i].position.x + Time.time));
        }

        if (_points == null)
        {
            _points = new Vector2[_handles.Count];
        }
        else if (_points.Length != _handles.Count)
        {
            _points = new Vector2[_handles.Count];
        }

        for (int i = 0; i < _points.Length; i++)
        {
            _points[i] = _handles[i].position;
        }
        
        // Pushes the handle positions into the line, which makes the line component regenerate or
        // update its mesh.
        _line.SetPoints(_points);
    }

    void ApplyDynamic()
    {
        if (_lineComponent.isDynamic)
        {
            _updateHandler = UpdateHandles;
        }
        else
        {
            _updateHandler = () => {};
        }
    }


    void OnGUI()
    {
        if (!_lineComponent.isGenerated)
        {
            // Sets the line's points once, which causes the first generation.
            if (GUILayout.Button("Generate")) UpdateHandles();
        }
        else
        {
            if (GUILayout.Button("Clear")) _line.Clear();

            if (GUILayout.Button("ToggleDynamic [" + (_lineComponent.isDynamic ? "dynamic" : "static") + "]"))
            {
                // Flipping isDynamic on the component may regenerate its mesh; ApplyDynamic then
                // turns the per-frame handle update on or off to match.
                _lineComponent.isDynamic = !_lineComponent.isDynamic;
                ApplyDynamic();
            }

            if (_lineComponent.isDynamic)
            {
                if (GUILayout.Button("ToggleSinus [" + (isSinusUpdate ? "enabled" : "disabled") + "]"))
                {
                    isSinusUpdate = !isSinusUpdate;
                }
            }
        }
    }
}

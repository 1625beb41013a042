using UnityEngine;

// SCRIPT: ScoreInfoMovement - Pickup Version
// Handles basic movement of the score info into the player.
// See also: ScoreInfoMovementHeight
public class ScoreInfoMovementPickup : MonoBehaviour 
{
    // Objects 
    public Transform target; // The target to move towards
    public Vector3 offset = Vector3.zero; // The offset to apply after moving in world space
    public UICamera uiCamera; // Open camera
    public UIRoot uiRoot; // Open root
    public Transform tFx;

    // Variables
    public float radius = 1f; // The restriction radius
    public float smoothTime = 0.3f; // The smooth time for damp
    private float _multiplier; // Conversion in world to screen sizes

	// -------------------------------------------------------------------
	// Start
	// -------------------------------------------------------------------
	void Start () 
    {
        _correction = new Vector3(-0.5f, -0.5f, 0f);
        _multiplier = (float)uiRoot.manualHeight / Screen.height;
	}

    // -------------------------------------------------------------------
    // OnEnable
    // -------------------------------------------------------------------
    void OnEnable()
    {
        _velocity = Vector3.zero;
    }

    // -------------------------------------------------------------------
    // OnDisable
    // -------------------------------------------------------------------
    void OnDisable()
    {
    }

    // -------------------------------------------------------------------
    // Update
    // -------------------------------------------------------------------
	void Update () 
    {
        // Damps from the last restricted position. _velocity is reset on enable so old speed is
        // not carried over.
        Vector3 damp = Vector3.SmoothDamp(_worldPos, target.position + offset, ref _velocity, smoothTime);
        SetPosition(damp);
	}

    public void SetPosition(Vector3 targetPos)
    {
        // Restriction phase: pushes out to the radius if inside of it

        _worldPos = targetPos;
        // The effect follows the unrestricted position, before the push-out below.
        tFx.position = _worldPos;
        Vector3 diff = _worldPos - target.position;
        if (diff.sqrMagnitude < radius * radius)
        {
            // If diff is zero, normalized gives zero and the label stays on the target.
            _worldPos = target.position + diff.normalized * radius;
        }

        Vector3 viewportPoint = GameCameraModel.inst.camera.WorldToViewportPoint(_worldPos);
        // Subtracting 0.5 makes coordinates relative to the screen centre, matching the UI root,
        // then scales pixels to UI units.
        Vector3 screen = uiCamera.cachedCamera.ViewportToScreenPoint(viewportPoint + _correction) * _multiplier;

        transform.localPosition = screen;
    }

    private Vector3 _velocity;
    private Vector3 _correction;
    private Vector3 _worldPos;
}

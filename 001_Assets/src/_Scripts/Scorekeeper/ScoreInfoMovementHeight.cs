/*
 * Keeps the score label level with the height reached, mapping it from the game camera into UI
 * units. Start fixes x at the left edge once, and Update recomputes y every frame.
 */
using UnityEngine;

// SCRIPT: ScoreInfoMovement - Height Version
// Handles basic movement of the score info into the player.
// See also: ScoreInfoMovementPickup
public class ScoreInfoMovementHeight : MonoBehaviour 
{
    public Vector2 offset = new Vector2(0f, 0f);
    public UICamera uiCamera;
    public UIRoot uiRoot;

    private float _multiplier;

    void Start()
    {
        // UI units per screen pixel; for example, a manualHeight of 960 on a 480-pixel-tall screen
        // gives 2.
        _multiplier = (float)uiRoot.manualHeight / Screen.height;


        float x = uiCamera.cachedCamera.ViewportToScreenPoint(new Vector3(-0.5f, 0, 0)).x * _multiplier + offset.x;
        transform.SetLocalX(x);
    }

    void OnEnable()
    {
        Update();
    }

        // -------------------------------------------------------------------
	// Update
	// -------------------------------------------------------------------
	void Update () 
    {
        Vector3 worldPoint = new Vector3(0, SessionData.inst.heightReached, 0);

        Vector3 viewportPoint = GameCameraModel.inst.camera.WorldToViewportPoint(worldPoint);
        // The -0.5 viewport shift measures y from the screen centre instead of the bottom edge.
        float y = uiCamera.cachedCamera.ViewportToScreenPoint(viewportPoint + new Vector3(0f, -0.5f, 0)).y;

        transform.SetLocalY(y * _multiplier + offset.y);
	}
}

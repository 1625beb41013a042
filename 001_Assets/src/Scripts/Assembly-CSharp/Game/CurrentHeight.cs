/*
 * Keeps a marker at the highest height reached: a label in metres and a dotted line in the game
 * world at that height. It is enabled on launch and disabled on the main menu or game result.
 * While enabled it listens for camera moves, new heights and game setup, each of which repositions
 * the marker. Disabling resets the label to "0 m" and hides the label, line and background.
 */
using UnityEngine;

public class CurrentHeight : MonoBehaviour {
    public Transform tDottedLine;
    public UILabel lblHeight;
    public UI2DSprite sprtBg;


    Camera _uiCamera;
    int _height;

    public CurrentHeight()
    {

    }

    void Awake()
    {
        // The camera that renders layer 5, used to map screen points back into UI space.
        _uiCamera = NGUITools.FindCameraForLayer(5);
        enabled = false;
        EventManager.onMainMenu += OnMainMenu;
        EventManager.onLaunch += OnLaunch;
        EventManager.onGameResult += OnGameResult;
       
        // Resets once directly here, because the setup handler is only subscribed while the
        // component is enabled.
        OnGameSetup();
    }

    void OnGameResult()
    {
        enabled = false;
    }

    void OnMainMenu()
    {
        enabled = false;
    }

    void OnLaunch()
    {
        enabled = true;
    }

    void OnEnable()
    {

        // Removing before adding keeps a single subscription when the component is enabled more
        // than once.
        EventManager.onCameraMove -= OnCameraMove;
        EventManager.onCameraMove += OnCameraMove;

        SessionData.onHeightReached -= OnHeightReached;
        SessionData.onHeightReached += OnHeightReached;

        EventManager.onGameSetup -= OnGameSetup;
        EventManager.onGameSetup += OnGameSetup;

        SetVisual(true);
    }

    void OnDisable()
    {
        lblHeight.text = "0 m";

        EventManager.onCameraMove -= OnCameraMove;
        SessionData.onHeightReached -= OnHeightReached;
        EventManager.onGameSetup -= OnGameSetup;

        SetVisual(false);
    }

    void OnGameSetup()
    {
        // -1 makes the next comparison see a change, so the label is written even when the reached
        // height is 0.
        _height = -1;
        OnHeightReached(0);
    }

    void OnCameraMove(Frustum2D frustum)
    {
        UpdatePosition();
    }

    /// <summary>
    /// The float argument is ignored; the label reads the integer height from SessionData and is
    /// rewritten only when that value changes.
    /// </summary>
    void OnHeightReached(float height)
    {
        if(Singleton<SessionData>.inst.iHeightReached != _height)
        {
            _height = Singleton<SessionData>.inst.iHeightReached;
            lblHeight.text = _height.ToString() + " m";
        }

        UpdatePosition();

    }

    void UpdatePosition()
    {
        // The world height goes through the game camera to screen space, then through the UI
        // camera back to world space; only y is kept so the label lines up with the dotted line.
        Vector3 pos = GameCameraModel.inst.camera.WorldToScreenPoint(new Vector3(0, Singleton<SessionData>.inst.heightReached, 0));
        pos = _uiCamera.ScreenToWorldPoint(pos);
        transform.position = new Vector3(0, pos.y, 0);

        tDottedLine.position = new Vector3(0, Singleton<SessionData>.inst.heightReached, 0);
    }

   

    void SetVisual(bool isVisual)
    {
        lblHeight.gameObject.SetActive(isVisual);
        tDottedLine.gameObject.SetActive(isVisual);
        sprtBg.gameObject.SetActive(isVisual);
    }
}

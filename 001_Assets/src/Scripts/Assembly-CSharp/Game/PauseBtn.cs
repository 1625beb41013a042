/*
 * Slides the pause button in on launch and resume, and out on pause and game over. Pressing it
 * sends the pause event and opens the pause screen. The label and button stay active while sliding
 * out and are switched off only when the reverse move finishes.
 */
using UnityEngine;

public class PauseBtn : MonoBehaviour {

    UILabel _lbl;
    UIButton _btn;
    UIHider _uiHider;

    public PauseBtn()
    {

    }
    void Awake()
    {
        _lbl = GetComponentInChildren<UILabel>();
        _btn = GetComponentInChildren<UIButton>();
        _uiHider = GetComponent<UIHider>();
        _uiHider.onMoveComplete += OnMoveComplete;
        EventManager.onLaunch += OnLaunch;
        EventManager.onResumeGame += OnResumeGame;
        EventManager.onPauseGame += OnPauseGame;
        EventManager.onGameOver += OnGameOver;
        // When the loading screen starts hiding, the button is deactivated at once, with no
        // slide-out.
        ScreenManager.onHideStart += (ScreenType screenType) =>
        {
            if (screenType == ScreenType.Loading)
            {
                _btn.gameObject.SetActive(false);
            }
        };
        _lbl.enabled = false;
    }

    void Start()
    {
        // Sets the tween's start 200 units to the left, the point the button slides in from and
        // back to.
        GetComponent<TweenPosition>().from = new Vector3(-200,0,0);
    }

    public void Show()
    {
        _uiHider.Show();
        _lbl.enabled = true;
        _btn.gameObject.SetActive(true);
    }

    public void Pause()
    {
        // The pause event fires before the screen opens, and this button's own OnPauseGame reacts
        // to it by hiding.
        EventManager.FirePauseGame();
        Singleton<ScreenManager>.inst.ShowScreen(ScreenType.Pause);
    }

    public void Hide()
    {
        _uiHider.Hide();
    }

    void OnEnable()
    {
      
    }

    void OnDisable()
    {
      
    }

    void OnLaunch()
    {
        Show();
    }

    void OnResumeGame()
    {
        Show();
    }

    void OnPauseGame()
    {
        Hide();
    }

    void OnGameOver(KillType killType)
    {
        Hide();
    }

    void OnMoveComplete(bool isForward)
    {
        if(!isForward)
        {
            _lbl.enabled = false;
            _btn.gameObject.SetActive(false);
        }
    }
}

/*
 * Displays the saved gummy count in a container that slides in and out through a UIHider. It shows
 * while the Upgrades, Gift or Result screens are up and hides when they start to close; during
 * play a friend or jelly pickup shows it for inGameShowDuration seconds, pausing shows it, and
 * resuming restarts that hide timer. Each count change updates the label and, for positive counts,
 * plays a flash tween and swaps the eye images for the tween's duration. The container is
 * activated on show and deactivated only after a backward move completes.
 */
using UnityEngine;
using System.Collections;

public class GummyAmount : MonoBehaviour
{
    public float inGameShowDuration = 2;

    UILabel _lbl;
    UITweener _twnFlash;
    GameObject _goEyeOpen;
    GameObject _goEyeClosed;
    GameObject _goContainer;
    UIHider _uiHider;

    public GummyAmount()
    {

    }

    public void Show()
    {
        // Cancels a pending in-game hide so a screen that shows the count is not hidden by an
        // earlier timer.
        StopCoroutine("HideInGameCR");
        _goContainer.SetActive(true);
        _uiHider.Show();
    }

    public void Hide()
    {
        _uiHider.Hide();
    }

    void Awake()
    {
        Transform container = transform.FindChild("GummyContainer");
        _goContainer = container.gameObject;
        _lbl = container.GetComponentInChildren<UILabel>();
        _twnFlash = _lbl.GetComponent<UITweener>();
        _goEyeOpen = container.FindChild("GummyEyeOpen").gameObject;
        _goEyeClosed = container.FindChild("GummyEyeClosed").gameObject;  
        _uiHider = GetComponent<UIHider>();
        _goContainer.SetActive(false);
        _uiHider.onMoveComplete += OnMoveComplete;

        ScreenManager.onShowComplete += OnShowComplete;
        ScreenManager.onHideStart += OnHideStart;
        EventManager.onPauseGame += OnPauseGame;
        EventManager.onResumeGame += OnResumeGame;
        EventManager.onMainMenu += OnMainMenu;
        EventManager.onFriendPickup += (pos, profileData) =>
        {
            ShowInGame();
        };
        EventManager.onJellyPickup += (nPickup, pos) =>
        {
            ShowInGame();
        };
    }

    void OnMainMenu()
    {
        Hide();
    }

    void OnPauseGame()
    {
        // If already visible, pausing changes nothing; otherwise the count stays up until resume.
        if (_uiHider.isShowing) return;
        Show();
    }

    void OnResumeGame()
    {
        // The count then hides inGameShowDuration seconds after resume, whether the pause or a
        // pickup showed it.
        StopCoroutine("HideInGameCR");
        StartCoroutine("HideInGameCR");
    }

    void OnShowComplete(ScreenType screenType)
    {
        if(screenType == ScreenType.Upgrades)
        {
            Show();
        }

        if (screenType == ScreenType.Gift)
        {
            Show();
        }

        if (screenType == ScreenType.Result)
        {
            Show();
        }
    }

    void OnHideStart(ScreenType screenType)
    {
        if (screenType == ScreenType.Upgrades)
        {
            Hide();
        }

        if (screenType == ScreenType.Gift)
        {
            Hide();
        }

        if (screenType == ScreenType.Result)
        {
            Hide();
        }
    }


    void OnMoveComplete(bool isForward)
    {
        if (!isForward)
        {
            _goContainer.SetActive(false);
        }
    }

    void OnEnable()
    {
        // Reads the current saved value because changes made while disabled were not received.
        _lbl.text = Singleton<SaveManager>.inst.gummy.ToString();

        SaveManager.onGummyChanged += OnGummyChanged;
        _twnFlash.ResetToBeginning();
        _twnFlash.enabled = false;
        _goEyeOpen.SetActive(true);
        _goEyeClosed.SetActive(false);
    }

    void OnDisable()
    {
        SaveManager.onGummyChanged -= OnGummyChanged;
    }

    void OnGummyChanged(int amount)
    {
        _lbl.text = amount.ToString();
        // A count of 0 or less updates the text without flashing or blinking.
        if(amount > 0)
        {
            _twnFlash.ResetToBeginning();
            _twnFlash.enabled = true;

            StopCoroutine("CloseEyeCR");
            StartCoroutine("CloseEyeCR");
        }
    }

    IEnumerator CloseEyeCR()
    {
        _goEyeOpen.SetActive(false);
        _goEyeClosed.SetActive(true);

        // The eye stays closed for one flash length; since each change restarts this coroutine, it
        // reopens one flash length after the last change.
        yield return new WaitForSeconds(_twnFlash.duration);

        _goEyeOpen.SetActive(true);
        _goEyeClosed.SetActive(false);

    }

    void ShowInGame()
    {
        // Show is skipped when already visible, but the hide timer restarts either way, so
        // repeated pickups extend the display.
        if (!_uiHider.isShowing) Show();
        StopCoroutine("HideInGameCR");
        StartCoroutine("HideInGameCR");
    }

    IEnumerator HideInGameCR()
    {
        yield return new WaitForSeconds(inGameShowDuration);
        Hide();
    }
}

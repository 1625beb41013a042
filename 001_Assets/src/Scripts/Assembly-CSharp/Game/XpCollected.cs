/*
 * Shows the XP collected this session in a sliding container and, at game result, moves that XP
 * into the saved total. Pickups show it for inGameShowDuration seconds, mission completions show
 * it and add the mission's XP 0.8 seconds later, pausing shows it and resuming restarts the hide
 * timer. OnXpCollectedChanged keeps the label current and flashes it on increases. AddXpCR drains
 * the session XP in steps and fires the collect-complete event when done, also when there was
 * nothing to add.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XpCollected : MonoBehaviour {
    public float inGameShowDuration = 2;

    UILabel _lbl;
    UITweener _twnFlash;
    GameObject _goContainer;
    UIHider _uiHider;
    /// <summary>
    /// Last value seen by OnXpCollectedChanged, so only increases flash; the drain at game result
    /// lowers the value without flashing.
    /// </summary>
    int _lastXpCollected = 0;

    public XpCollected()
    {

    }

    public void Show()
    {
        _goContainer.SetActive(true);
        _uiHider.Show();
    }

    public void Hide()
    {
        _uiHider.Hide();
    }

    void Awake()
    {
        Transform container = transform.FindChild("Container");
        _goContainer = container.gameObject;
        _lbl = container.GetComponentInChildren<UILabel>();
        _twnFlash = _lbl.GetComponent<UITweener>();     
        _uiHider = GetComponent<UIHider>();
        _goContainer.SetActive(false);
        _uiHider.onMoveComplete += OnMoveComplete;

        EventManager.onGameResult += OnGameResult;
        EventManager.onPauseGame += OnPauseGame;
        EventManager.onResumeGame += OnResumeGame;
        EventManager.onMainMenu += OnMainMenu;
        EventManager.onXpPickup += (nPickup, pos) =>
        {
            ShowInGame();
        };

        EventManager.onMissionComplete += OnMissionComplete;

    }

    void OnMissionComplete(Mission mission)
    {
       
        StartCoroutine("OnMissionCompleteCR",mission);

    }

    IEnumerator OnMissionCompleteCR(Mission  mission)
    {
        ShowInGame();
        yield return new WaitForSeconds(0.8f);
        // Adding to SessionData lets its change notification update the label and flash it while
        // the display is up.
        Singleton<SessionData>.inst.xpCollected += mission.xp;

    }


    void OnEnable()
    {
        _lbl.text = Singleton<SessionData>.inst.xpCollected.ToString();
        _twnFlash.ResetToBeginning();
        _twnFlash.enabled = false;

        SessionData.onXpCollectedChanged += OnXpCollectedChanged;
        // Reset so the first positive value after enabling flashes.
        _lastXpCollected = 0;
    }

    void OnDisable()
    {
        SessionData.onXpCollectedChanged -= OnXpCollectedChanged;
    }

    void OnXpCollectedChanged(int xpCollected)
    {
        _lbl.text = xpCollected.ToString();
        if (xpCollected > 0 && xpCollected > _lastXpCollected)
        {
            _twnFlash.ResetToBeginning();
            _twnFlash.enabled = true;
        }
        _lastXpCollected = xpCollected;
    }


    void OnMainMenu()
    {
        Hide();
    }

    void OnPauseGame()
    {
        if (_uiHider.isShowing) return;
        Show();
    }

    void OnResumeGame()
    {
        StopCoroutine("HideInGameCR");
        StartCoroutine("HideInGameCR");
    }

    void OnGameResult()
    {
        // The flag is true when there is no XP to move, which skips the display and the transfer.
        StartCoroutine("AddXpCR",Singleton<SessionData>.inst.xpCollected <= 0);
    }

    IEnumerator AddXpCR(bool skip)
    {
        Hide();
        if(!skip)
        {
            yield return new WaitForSeconds(1);
            Show();
            yield return new WaitForSeconds(0.5f);
            while (Singleton<SessionData>.inst.xpCollected > 0)
            {
                // Moves up to 10 per 0.05-second tick; 25 XP goes over as 10, 10 and 5 in three
                // ticks.
                int amount = Mathf.Min(10, Singleton<SessionData>.inst.xpCollected);
                Singleton<SessionData>.inst.xpCollected -= amount;
                Singleton<SaveManager>.inst.xp += amount;
                SoundKit.instance.playSound(Singleton<AudioManager>.inst.acPickup, 0.9f, 1.1f);
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(0.25f);
            Hide();
        }
        // Without XP the event fires after 1 second; otherwise 0.25 seconds after the final hide,
        // so it fires on both paths.
        yield return new WaitForSeconds(skip?1:0.25f);
        EventManager.FireXpCollectComplete();
    }


    void OnMoveComplete(bool isForward)
    {
        if (!isForward)
        {
            // Deactivating only after the backward move finishes lets the hide animation play out.
            _goContainer.SetActive(false);
        }

    }
    void ShowInGame()
    {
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

/*
 * Shows the height reached as a result panel once XP collection completes, and hides it on the
 * game result event. In result mode, the backgrounds and label take the highscore colours for a
 * new best height and the result colours otherwise. Outside result mode, the colours read in Awake
 * come back. The container is active only from Show until the hide move finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIHeightResult : MonoBehaviour {
    public UILabel lblScore;
    public UI2DSprite sprtBgA;
    public UI2DSprite sprtBgB;
    public Color resultColorA;
    public Color resultColorB;
    public Color highscoreColorA;
    public Color highscoreColorB;

    UIHider _uiHider;
    GameObject _goContainer;
    Color _clrA, _clrB;

    public UIHeightResult()
    {

    }

    void Awake()
    {
        // The inspector colours are saved before anything changes them, so SetResultMode(false)
        // can restore them.
        _clrA = sprtBgA.color;
        _clrB = sprtBgB.color;

        _goContainer = transform.FindChild("Container").gameObject;
        _uiHider = GetComponent<UIHider>();

        _uiHider.onMoveComplete += OnMoveComplete;
        EventManager.onGameResult += () =>
        {
            Hide();
        };
        EventManager.onXpCollectComplete += OnXpCollectComplete;

        _goContainer.SetActive(false);
    }

    void Show()
    {
        _goContainer.SetActive(true);
        _uiHider.Show();
    }

    void Hide()
    {
        _uiHider.Hide();
    }

    void OnMoveComplete(bool isForward)
    {
        if (!isForward)
        {
            _goContainer.SetActive(false);
        }
    }

    void OnXpCollectComplete()
    {
        // The coroutine is started by name, so this string must match the method name below.
        StartCoroutine("ShowXpCollectCompleteCR");
    }

    void SetResultMode(bool isResultMode)
    {
        lblScore.text = Singleton<SessionData>.inst.iHeightReached + " m";
        if (isResultMode)
        {
            
            if (Singleton<SessionData>.inst.isNewBestHeight)
            {
                sprtBgA.color = highscoreColorA;
                sprtBgB.color = highscoreColorB;
                lblScore.color = highscoreColorA;
            }
            else
            {
                sprtBgA.color = resultColorA;
                sprtBgB.color = resultColorB;
                lblScore.color = Color.white;
            }
        }
        else
        {
            sprtBgA.color = _clrA;
            sprtBgB.color = _clrB;
            lblScore.color = Color.white;
        }
    }

    IEnumerator ShowXpCollectCompleteCR()
    {
        SetResultMode(true);
        // A zero-length wait still suspends the coroutine, so Show runs on a later frame than
        // SetResultMode.
        yield return new WaitForSeconds(0f);
        Show();
    }
}

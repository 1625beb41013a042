/*
 * Displays the running score and animates added points through a small pool of AddScoreLabel
 * slots. It fires one event once every slot is free again. Game events slide the panel in or out.
 * After XP collection it switches to result mode: the final points are moved down 90 units and
 * coloured for a new highscore or a normal result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIScore : MonoBehaviour {
    public UILabel lblScore;
    public UI2DSprite sprtBgA;
    public UI2DSprite sprtBgB;
    public AddScoreLabel[] addScoreLabels;
    public Color resultColorA;
    public Color resultColorB;
    public Color highscoreColorA;
    public Color highscoreColorB;

    UIHider _uiHider;
    GameObject _goContainer;
    /// <summary>
    /// Runs parallel to addScoreLabels: true means that slot is idle and can take the next score
    /// popup.
    /// </summary>
    bool [] _addScoreAvailable;
    int _numLabels;
    TweenPosition _tweenPosition;
    Color _clrA, _clrB;

    public UIScore()
    {

    }

    void Awake()
    {
        _clrA = sprtBgA.color;
        _clrB = sprtBgB.color;
        _goContainer = transform.FindChild("Container").gameObject;
        _uiHider = GetComponent<UIHider>();
        _tweenPosition = GetComponent<TweenPosition>();
        _numLabels = addScoreLabels.Length;
        _addScoreAvailable = new bool[_numLabels];

        EventManager.onLaunch += OnLaunch;
        EventManager.onAddScore += OnAddScore;
        SessionData.onScoreChanged += OnScoreChanged;
        _uiHider.onMoveComplete += OnMoveComplete;
       

        EventManager.onIntroStart += () =>
        {
            SetResultMode(false);
            Show();
        };

        EventManager.onPauseGame += () =>
        {
            Show();
        };

        EventManager.onMainMenu += () =>
        {
            Hide();
        };
        EventManager.onGameResult += () =>
        {
            Hide();
        };
        EventManager.onResumeGame += () =>
        {
            Show();
        };
        EventManager.onXpCollectComplete += OnXpCollectComplete;

        _goContainer.SetActive(false);
    }

    void OnLaunch()
    {
        // Shows the panel only if it is not already showing, then resets the label to 0 and frees
        // every slot for the new run.
        if(!_uiHider.isShowing) Show();
        OnScoreChanged(0);

        for(int i = 0; i < _numLabels; i++)
        {
            _addScoreAvailable[i] = true;
        }
    }

    void OnScoreChanged(int amount)
    {
        lblScore.text = amount.ToString();
    }

    void OnAddScore(int amount, int combo, ScoreType scoreType)
    {
        // The first free slot takes the popup. If every slot is busy, the score event gets no
        // popup. For example, with three labels and slots 0 and 1 busy, slot 2 is used.
        for(int i = 0; i < _numLabels; i++)
        {
            if (_addScoreAvailable[i])
            {
                _addScoreAvailable[i] = false;
                addScoreLabels[i].StartAddScore(amount, combo, scoreType, () =>
                {
                    // i still holds this slot's index, because the loop breaks right after
                    // starting the label and this call's i never changes again.
                    int tempIndex = i;
                    _addScoreAvailable[tempIndex] = true;

                    // Only the completion that leaves every slot free fires the event, so
                    // overlapping popups produce a single notification.
                    if (GetAddScoreComplete())
                    {                      
                        EventManager.FireAllAddScoresComplete();
                    }                    
                });
                break;
            }
        }
    }

    bool GetAddScoreComplete()
    {
        // Returns true when no label is in use, including when the pool has no labels.
        for(int i = 0; i < _addScoreAvailable.Length;i++)
        {
            if(!_addScoreAvailable[i]) return false;
        }
        return true;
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
        if(!isForward)
        {
           // The container is deactivated only after the slide-out finishes, so the hide stays
           // visible.
           _goContainer.SetActive(false);
        }
    }

    void OnXpCollectComplete()
    {
        StartCoroutine("ShowXpCollectCompleteCR");
    }

    void SetResultMode(bool isResultMode)
    {
        if (isResultMode)
        {
            lblScore.text = Singleton<SessionData>.inst.score + " pts";
            // Moving the tween target changes where the next Show slides the panel to.
            _tweenPosition.to = new Vector3(0, -90, 0);
            if (Singleton<SessionData>.inst.isNewHighscore)
            {
                sprtBgA.color = highscoreColorA;
                sprtBgB.color = highscoreColorB;
                lblScore.color = highscoreColorA;
            }
            else
            {
                sprtBgA.color = resultColorA;
                sprtBgB.color = resultColorB;
            }
        }
        else
        {
            _tweenPosition.to = Vector3.zero;
            sprtBgA.color = _clrA;
            sprtBgB.color = _clrB;
            lblScore.color = Color.white;
        }
    }

    IEnumerator ShowXpCollectCompleteCR()
    {
        SetResultMode(true);
        // Half a second passes between switching to result mode and sliding the panel in.
        yield return new WaitForSeconds(0.5f);
        Show();
    }
}

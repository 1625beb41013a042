/*
 * Shows a floating "+N" score label with an optional suffix, then counts it down one point at a
 * time, adding each point to the session score, and calls the caller's handler at zero.
 * StartAddScore stores the inputs, SetSuffix derives the suffix and highlight flag from them, and
 * AddScoreCR plays the animation. Enabling the component shows the label, and a game setup cancels
 * a running countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class AddScoreLabel : MonoBehaviour {
    UILabel _label;
    /// <summary>
    /// Starts as an empty delegate so Invoke has a target before StartAddScore assigns a handler.
    /// </summary>
    public Action onComplete=delegate {};


    int _amount;
    int _combo;
    ScoreType _scoreType;
    string _suffix;
    bool _highlight;

	void Awake () 
    {
        _label = GetComponent<UILabel>();
        EventManager.onGameSetup += OnGameSetup;
        enabled = false;
	}

    void OnEnable()
    {
        _label.enabled=true;
    }

    void OnDisable()
    {
        _label.enabled=false;
    }

    void OnGameSetup()
    {
        // Stopping by name works because StartAddScore starts the coroutine with the same string;
        // the countdown halts without invoking onComplete.
        StopCoroutine("AddScoreCR");
        enabled = false;
    }

    public void StartAddScore(int amount, int combo, ScoreType scoreType, Action completeHandler)
    {
        enabled = true;
        onComplete = completeHandler;
        _amount = amount;
        _combo = combo;
        _scoreType = scoreType;
        // Must run before the coroutine starts, since the first label text and the highlight
        // branch read _suffix and _highlight.
        SetSuffix();
        StartCoroutine("AddScoreCR");
    }

    IEnumerator AddScoreCR()
    {        
        _label.text = "+" + _amount.ToString() + _suffix;

        if (_highlight)
        {
            SoundKit.instance.playSound(Singleton<AudioManager>.inst.acActionText, 0.9f);  
            _label.applyGradient = true;
            // Mathf.Lerp clamps its factor, so 15 points gives 28 + 12 × 0.5 = 34 and anything
            // from 30 up gives 40.
            int scaleTarget = (int)Mathf.Lerp(28,40, _amount/30f);
            Go.to(_label, 0.16f, new GoTweenConfig().intProp("fontSize", scaleTarget).setIterations(2, GoLoopType.PingPong).setEaseType(GoEaseType.ExpoOut));
                     
           
        }
        else
        {
            _label.applyGradient = false;
        }
        yield return new WaitForSeconds(0.5f);

        // The label shows the points still to add; 20 points take about one second after the
        // half-second pause.
        while (_amount > 0)
        {
            _amount--;
            _label.text = "+" + _amount.ToString() + _suffix;
            Singleton<SessionData>.inst.score++;
            SoundKit.instance.playSound(Singleton<AudioManager>.inst.acScoreIncrease);
            yield return new WaitForSeconds(0.05f);
        }

        enabled = false;
        onComplete.Invoke();
    }

    void SetSuffix()
    {
        _suffix = string.Empty;
        _highlight = false;
        // Types without a case keep an empty suffix and no highlight. Jump names appear from combo
        // 1 and highlight from 2; gummy combos appear from 3 (combo 4 gives " COMBO 4x") and
        // highlight from 5.
        switch (_scoreType)
        {
            case ScoreType.Jump:
                if (_combo >= 1)
                {
                    _suffix = " " + Singleton<TextManager>.inst.GetJumpName(_combo);
                    if (_combo >= 2)
                    {
                        _highlight = true;
                    }
                }
                break;
            case ScoreType.Gummy:
                if (_combo >= 3)
                {
                    _suffix = " COMBO " + _combo + "x";
                    if (_combo >= 5) _highlight = true;
                }
                break;
            case ScoreType.Bounce:
                _suffix = " BOUNCE BONUS";
                _highlight = true;
                break;
            case ScoreType.JellyWallHit:
                _suffix = " BLOCK BONUS";
                _highlight = true;
                break;
            case ScoreType.ShieldKill:
                _suffix = " SHIELD KILL";
                _highlight = true;
                break;
            case ScoreType.StickBonus: 
                _suffix = " STICK BONUS";
                _highlight = true;
                break;
        }
    }
}

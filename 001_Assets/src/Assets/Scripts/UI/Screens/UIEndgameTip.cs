/*
 * Shows the next tip from a list each time a mission swap completes and clears it at game cleanup.
 * The index persists in PlayerPrefs, so the rotation carries on between sessions.
 */
using UnityEngine;

public class UIEndgameTip : MonoBehaviour 
{
    public string[] tips;

    private UILabel _lbl;

    public int tipIndex
    {
        get {
            // The default of -1 makes the first tip ever shown index 0.
            return PlayerPrefs.GetInt("tipIndex", -1);
        }
        set {
            PlayerPrefs.SetInt("tipIndex", value);
        }
    }

    void Awake()
    {
        _lbl = GetComponent<UILabel>();
        _lbl.text = string.Empty;
        EventManager.onMissionSwapComplete += OnMissionSwapComplete;
        EventManager.onGameCleanup += OnGameCleanup;
    }

    void OnMissionSwapComplete()
    {
        ShowTip();
    }

    void OnGameCleanup()
    {
        _lbl.text = string.Empty;
    }

    void ShowTip()
    {
        // Advances and wraps: with three tips, a stored 2 becomes 3, which resets to 0.
        tipIndex++;
        if(tipIndex >= tips.Length)
        {
            tipIndex = 0;
        }
        _lbl.text =  "[FDF68D]TIP:[-] " + tips[tipIndex];
    }
}

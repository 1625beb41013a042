/*
 * Becomes valid the first time SessionData reports a score of at least score, then unsubscribes.
 * The text never shows progress.
 */
using UnityEngine;

public class MissionConditionScore : MissionCondition
{
    public int score;

    #region implemented abstract members of MissionCondition
    public override void StartChecking()
    {
        SessionData.onScoreChanged += OnScoreChanged;
        isValid = false;
    }
    public override void StopChecking()
    {
        SessionData.onScoreChanged -= OnScoreChanged;
    }
    public override string GetText(bool showStatus)
    {
        string text = "get a score of "+ score;
        return text;
    }
    #endregion

    private void OnScoreChanged(int value)
    {
        if (value >= score)
        {
            isValid = true;
            StopChecking();
        }
    }
}

/*
 * Becomes valid on the first onStickyUpgradeToIce event after StartChecking, then unsubscribes. It
 * has no counter and no progress text.
 */
using UnityEngine;

public class MissionConditionStickToIce : MissionCondition
{
    #region implemented abstract members of MissionCondition
    public override void StartChecking()
    {
        EventManager.onStickyUpgradeToIce += OnStickyUpgradeToIce;
        isValid = false;
    }

    public override void StopChecking()
    {
        EventManager.onStickyUpgradeToIce -= OnStickyUpgradeToIce;
    }

    public override string GetText(bool showStatus)
    {
        string text = "stick to ice using the Sticky upgrade";

        return text;
    }
    #endregion

    private void OnStickyUpgradeToIce()
    {
        isValid = true;
        StopChecking();
    }
}

/*
 * Becomes valid on the first onStickyUpgradeToMud event after StartChecking, then unsubscribes. It
 * has no counter and no progress text.
 */
using UnityEngine;

public class MissionConditionStickToMud : MissionCondition
{
    #region implemented abstract members of MissionCondition
    public override void StartChecking()
    {
        EventManager.onStickyUpgradeToMud += OnStickyUpgradeToMud;
        isValid = false;
    }

    public override void StopChecking()
    {
        EventManager.onStickyUpgradeToMud -= OnStickyUpgradeToMud;
    }

    public override string GetText(bool showStatus)
    {
        string text = "stick to mud using the Sticky upgrade";

        return text;
    }
    #endregion

    private void OnStickyUpgradeToMud()
    {
        isValid = true;
        StopChecking();
    }
}

/*
 * Counts every powerup pickup reported after StartChecking, of any upgrade type and including
 * pickups that are part of a super. Once the count reaches amount the condition becomes valid and
 * unsubscribes.
 */
using UnityEngine;

public class MissionConditionPowerups : MissionCondition
{
    /// <summary>
    /// The amount of powerups that need to be activated
    /// </summary>
    public int amount;

    private int _currentAmount;

    #region implemented abstract members of MissionCondition
    public override void StartChecking()
    {
        _currentAmount = 0;
        isValid = false;

        EventManager.onPowerupPickup += OnPowerupPickup;
    }
    public override void StopChecking()
    {
        EventManager.onPowerupPickup -= OnPowerupPickup;
    }
    public override string GetText(bool showStatus)
    {
        string text = amount<=1 ?
            "activate a powerup" :
            "activate " + amount + " powerups";

        // The remaining count is shown only for targets above one, which matches the singular
        // wording used otherwise.
        if (showStatus && amount > 1)
        {
            text += MissionCondition.ColorPrefix + "["+ (amount - _currentAmount)+" powerups to go][-]";
        }
        
        return text;
    }
    #endregion

  private void OnPowerupPickup(Vector2 pos, UpgradeType upgradeType, bool partOfSuper)
    {
        _currentAmount++;

        if (_currentAmount >= amount)
        {
            isValid = true;
            StopChecking();
        }
    }
}

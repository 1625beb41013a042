/*
 * Counts item hits whose kill type is Shield after StartChecking. Once amount is reached the
 * condition becomes valid and stops listening.
 */
using UnityEngine;

public class MissionConditionShieldKill : MissionCondition
{
    /// <summary>
    /// The amount of enemies that need to be destroyed
    /// </summary>
    public int amount;

    private int _currentAmount;

    #region implemented abstract members of MissionCondition
    public override void StartChecking()
    {
        _currentAmount = 0;
        isValid = false;

        EventManager.onItemHit += OnItemHit;
    }
    public override void StopChecking()
    {
        EventManager.onItemHit -= OnItemHit;
    }
    public override string GetText(bool showStatus)
    {
        string text = amount<=1 ?
            "destroy an enemy using the shield upgrade" :
            "destroy " + amount + " enemies using the shield upgrade";

        if (showStatus && amount > 1)
        {
            text += MissionCondition.ColorPrefix + "["+ (amount - _currentAmount)+" enemies to go][-]";
        }
        
        return text;
    }
    #endregion

    private void OnItemHit(KillType killType, float value)
    {
        // Hits of other kill types are ignored, so they never add to the count.
        if (killType == KillType.Shield)
        {
            _currentAmount++;

            if (_currentAmount >= amount)
            {
                isValid = true;
                StopChecking();
            }
        }
    }
}

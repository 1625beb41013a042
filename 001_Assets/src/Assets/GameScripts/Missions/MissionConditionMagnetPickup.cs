/*
 * Tracks gummies collected while a magnet powerup is active, and marks the condition valid once
 * the required amount is reached within one magnet. StartChecking resets state and subscribes to
 * three EventManager events: a magnet pickup starts a fresh count, a magnet finish ends it, and
 * jelly pickups add to the count only in between.
 */
using UnityEngine;

public class MissionConditionMagnetPickup : MissionCondition
{
    /// <summary>
    /// The amount of gummies that need to be collected
    /// </summary>
    public int amount;

    private int _currentAmount;
    private bool _magnetActive;

    #region implemented abstract members of MissionCondition
    public override void StartChecking()
    {
        _currentAmount = 0;
        _magnetActive = false;
        EventManager.onPowerupPickup += OnPowerupPickup;
        EventManager.onPowerupFinished += OnPowerupFinished;
        EventManager.onJellyPickup += OnJellyPickup;
        isValid = false;
    }
    public override void StopChecking()
    {
        EventManager.onPowerupPickup -= OnPowerupPickup;
        EventManager.onPowerupFinished -= OnPowerupFinished;
        EventManager.onJellyPickup -= OnJellyPickup;
    }
    public override string GetText(bool showStatus)
    {
        string text = "collect "+amount+" gummy using a magnet upgrade";

        if (showStatus)
        {
            // For example, amount 50 with 20 counted shows 30 gummy to go.
            text += MissionCondition.ColorPrefix + "["+ (amount - _currentAmount)+" gummy to go][-]";
        }
      
        return text;
    }
    #endregion

    private void OnPowerupPickup(Vector2 pos, UpgradeType upgradeType, bool partOfSuper)
    {
        if (upgradeType == UpgradeType.Magnet)
        {
            _magnetActive = true;
            // Restarting at zero on each magnet means pickups from an earlier magnet never count
            // toward the total.
            _currentAmount = 0;
        }
    }

    private void OnPowerupFinished(UpgradeType upgradeType)
    {
        if (upgradeType == UpgradeType.Magnet)
        {
            _magnetActive = false;
            _currentAmount = 0;
        }
    }

    private void OnJellyPickup(int nPickup, Vector2 pos)
    {
        if (_magnetActive)
        {
            _currentAmount+= nPickup;

            if (_currentAmount >= amount)
            {
                isValid = true;
                // Unsubscribing here freezes the count, so the status text stops changing after
                // success.
                StopChecking();
            }
        }
    }
}

/*
 * Completes a mission once every MissionCondition on its GameObject reports valid. StartMission
 * subscribes to each condition and starts its checking, and each report rechecks all conditions.
 * The conditions are fetched anew on every access, so each method sees the components present at
 * that moment.
 */
using UnityEngine;

/// <summary>
/// A mission: completed when all the MissionConditions on its GameObject are valid
/// </summary>
public class Mission : MonoBehaviour
{
    public int xp;

    public bool completed { get; private set; }

    private MissionCondition[] conditions
    {
        get { return GetComponents<MissionCondition>(); }
    }

    public string GetText(bool showStatus)
    {
        MissionCondition[] missionConditions = conditions;
        string[] texts = new string[missionConditions.Length];
        for (int i = 0; i < missionConditions.Length; i++)
        {
            texts[i] = missionConditions[i].GetText(showStatus);
        }
        return string.Join(" and ", texts);
    }

    public void StartMission()
    {
        if (completed)
            return;

        foreach (MissionCondition condition in conditions)
        {
            // Removing the handler first keeps a repeated StartMission from subscribing it twice.
            condition.onValidChanged -= OnValidChanged;
            condition.onValidChanged += OnValidChanged;
            condition.StartChecking();
        }
    }

    public void StopMission()
    {
        foreach (MissionCondition condition in conditions)
        {
            condition.onValidChanged -= OnValidChanged;
            condition.StopChecking();
        }
    }

    public void Reset()
    {
        completed = false;
    }

    private void OnValidChanged()
    {
        foreach (MissionCondition condition in conditions)
        {
            if (!condition.isValid)
                return;
        }

        completed = true;
        // StopMission runs before the event, so onMissionComplete handlers see completed as true
        // and the conditions already stopped and unsubscribed.
        StopMission();
        EventManager.FireMissionComplete(this);
    }
}

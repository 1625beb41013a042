using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

public class UIMissionManager : MonoBehaviour 
{
    // Variables
    public float offsetBase;
    public float offsetInterval;
    public float resultOffset;
    public UIMission[] uiMissions;
    public UIMission[] uiMissionsReserve;

    List<Mission> _newMissions;

	private void Awake () 
    {

	}

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        // Hide all missions & their sub missions to reset as needed
        foreach (UIMission uiMission in uiMissions)
        {
            uiMission.Hide(true);
        }

        foreach (UIMission uiMissionReserve in uiMissionsReserve)
        {
            uiMissionReserve.Hide(true);
        }
    }

    // Assigns the missions to the UI slots
    public void SetupMissions(List<Mission> missions)
    {
        // missions.Count must not exceed uiMissions.Length, or indexing throws.
        for (int i = 0; i < missions.Count; i++)
        {
            uiMissions[i].Setup(missions[i]);
        }
    }

    // Showing on the mission screen, from the top most location
    public void ShowMissionScreen(bool showStatus = false)
    {
        ShowMissionsOverview(4 * offsetBase, showStatus);
    }

    // Off screen for results, showing the existing missinos
    public void ShowResultScreen()
    {
        ShowMissionsOverview(resultOffset, false);
    }

    void ShowMissionsOverview(float myOffset, bool showStatus = false)
    {
        // Also cancels any running swap or completed-mission coroutine.
        StopAllCoroutines();

        float delay = 0.2f; // Start delay
        // Runs last to first, so the last slot moves first. With three slots the delays are 0.2,
        // 0.35 and 0.5 seconds.
        for (int i = uiMissions.Length - 1; i >= 0; i--)
        {
            uiMissions[i].Show(myOffset + i * offsetInterval, false, delay, showStatus);
            delay += 0.15f;
        }
    }

    // Hide missions from the last mission to the first (for opening/closing missions screen from lowest to highest)
    public void HideMissionScreen()
    {
        for (int i = uiMissions.Length - 1; i >= 0; i--)
        {
            uiMissions[i].Hide();
        }
    }

    // Show full pop up of missions
    public void ShowMissionCompleted(Mission mission)
    {
        UIMission thisUI = null;

        int j = 1; // Showing missions start one interval below the base.
        for (int i = 0; i < uiMissions.Length; i++)
        {            
            // A mission that is still showing is never picked as the completed one. It is only
            // pushed down.
            if (uiMissions[i].isShowing)
            {
                uiMissions[i].Show(offsetBase + j * offsetInterval); // Go to next bottom position
                j++;
            }
            else if (uiMissions[i].mission == mission)
            {
                thisUI = uiMissions[i];
            }
        }

        if (thisUI != null)
        {
            // Nothing runs if the mission is not in any slot.
            StartCoroutine("ShowMissionCompletedCR", thisUI);
        }
    }

    public void SetNewMissions(List<Mission> newMissions)
    {
        _newMissions = newMissions;
    }

    public void SwapMissions()
    {   
        StartCoroutine("SwapMissionsCR");    
    }

    IEnumerator SwapMissionsCR()
    {
        // Swap every completed mission out for a reserve slot filled with a new mission,
        // taking the new missions from the end of the list.
        int newIndex = _newMissions.Count - 1;

        for (int i = 0; i < uiMissions.Length; i++)
        {
            // Each slot needs a mission. Once the new missions run out, completed slots are left
            // as they are.
            if (uiMissions[i].mission.completed && newIndex >= 0)
            {
                // Reserve slot i is always paired with active slot i.
                UIMission uiMissionNew = uiMissionsReserve[i];

                // Logistics: For the active mission, swap inplace a new active mission out for the mission being removed: UiMissions[i] <-> UiMissionsReserve[index] 
                uiMissions[i].SwipeOut(0);
                // The outgoing slot is parked in the reserve for reuse in a later swap.
                uiMissionsReserve[i] = uiMissions[i];

                // Read before the slot is reassigned, so the new mission takes the old one's
                // place.
                float height = uiMissions[i].ypos; // Keep track of where on the screen the next UI mission should be offset at
                uiMissions[i] = uiMissionNew;

                if (newIndex >= 0)
                {
                    // Set up the mission info in the new reserve, set off screen in place (to not interrupt other swaps), wait a bit
                    uiMissionNew.Setup(_newMissions[newIndex]);
                    // This empties the list given to SetNewMissions itself, not a copy.
                    _newMissions.RemoveAt(newIndex);
                    newIndex--;

                    yield return new WaitForSeconds(0.2f);

                    uiMissionNew.SwipeIn(height, 0);
                }

                yield return new WaitForSeconds(0.2f);
            }
        }

        yield return new WaitForSeconds(0.3f);

        // Fires after the last wait even when nothing was swapped.
        EventManager.FireMissionSwapComplete();
    }

    IEnumerator ShowMissionCompletedCR(UIMission mission)
    {
        mission.Show(offsetBase);
        yield return new WaitForSeconds(0.2f);

        mission.Complete();

        yield return new WaitForSeconds(1.3f);

        mission.Hide();
    }
}

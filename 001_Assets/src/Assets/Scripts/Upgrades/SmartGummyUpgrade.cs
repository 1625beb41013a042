/*
 * At game setup, if the Luck upgrade is unlocked (level 0 or more), its level becomes a chance and
 * jelly pickups are watched. Each pickup then has that chance to place an XpA pickup at the player
 * after 0.16 s. Cleanup removes the listener and stops pending placements.
 */
using UnityEngine;
using System.Collections;

public class SmartGummyUpgrade : MonoBehaviour 
{
    float _luck;
    
    void Awake()
    {
        EventManager.onGameSetup += OnGameSetup;
        EventManager.onGameCleanup += OnGameCleanup;
    }

    void OnGameSetup()
    {
        int level = Singleton<UpgradeManager>.inst.GetUpgradeLevel(UpgradeType.Luck);
        if(level >= 0)
        {
            // Levels 0 to 3 give 10, 20, 30 and 50 percent; any other level keeps the previous
            // _luck.
            switch(level)
            {
                case 0:
                    _luck = 0.1f;
                    break;
                case 1:
                    _luck = 0.2f;
                    break;
                case 2:
                    _luck = 0.3f;
                    break;
                case 3:
                    _luck = 0.5f;
                    break;
            }
             EventManager.onJellyPickup += OnJellyPickup;
        }
    }

    void OnGameCleanup()
    {
        EventManager.onJellyPickup -= OnJellyPickup;
        // Stopping by name works because the coroutine was started by the same string name.
        StopCoroutine("XpCollectCR");
    }

    void OnJellyPickup(int amount, Vector2 position)
    {
        // For example, with _luck 0.3 about three pickups in ten start a placement.
        if(Random.Range(0f, 1f) < _luck)
        {
            StartCoroutine("XpCollectCR");
        }
    }

    IEnumerator XpCollectCR()
    {
        yield return new WaitForSeconds(0.16f);
        Singleton<Zone>.inst.pickupsTrack.PlacePickupManually( PickupType.XpA, Singleton<Player>.inst.transform.position );
    }
}

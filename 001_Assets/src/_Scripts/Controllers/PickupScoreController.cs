using UnityEngine;
using System.Collections;

public class PickupScoreController : MonoBehaviour 
{
    // Objects
    public ScoreInfo scoreInfo; // The score info label that shows the score
    public ScoreInfoMovementPickup scoreInfoMovementPickup; // The movement script for the score info label

    // Variables
    private int _currentCombo; // The current combo value
    private int _baseScore; // The base score from pickup values

	// -------------------------------------------------------------------
	// Awake
	// -------------------------------------------------------------------
	void Awake () {
	
	}

    // -------------------------------------------------------------------
    // OnEnable
    // -------------------------------------------------------------------
    void OnEnable()
    {
        // Listen to events
        EventManager.onGameSetup += OnGameSetup;
        EventManager.onJellyPickup += OnJellyPickup;
        EventManager.onFriendPickup += OnFriendPickup;

        EventManager.onPlayerLand += OnPlayerLand;
        EventManager.onJellyPressed += Collect;
        EventManager.onGameOver += OnGameOver;
    }

    // -------------------------------------------------------------------
    // OnDisable
    // -------------------------------------------------------------------
    void OnDisable()
    {
        // Stop listening to events
        EventManager.onGameSetup -= OnGameSetup;
        EventManager.onJellyPickup -= OnJellyPickup;
        EventManager.onFriendPickup -= OnFriendPickup;

        EventManager.onPlayerLand -= OnPlayerLand;
        EventManager.onJellyPressed -= Collect;
        EventManager.onGameOver -= OnGameOver;
    }

    // -------------------------------------------------------------------
    // OnGameSetup
    // When the game is setup, zero-out all the values.
    // -------------------------------------------------------------------
    void OnGameSetup()
    {
        _currentCombo = 0;
        _baseScore = 0;
        SessionData.inst.score = 0;
        scoreInfo.enabled = false;
    }

    // -------------------------------------------------------------------
    // OnFriendPickup
    // When you encounter a friend, generate points on level of upgrade.
    // -------------------------------------------------------------------
    void OnFriendPickup(Vector2 position, ProfileData profileData)
    {
        int level = UpgradeManager.inst.GetUpgradeLevel(UpgradeType.Friends); // Get current upgrade level
        int gummyStack = 0;
        switch (level) // Grab points to send to friend dependent on upgrade level
        {
            case 0:
                gummyStack = 1; break;
            case 1:
                gummyStack = 2; break;
            case 2:
                gummyStack = 5; break;
            case 3:
                gummyStack = 10; break;
            default:
                break;
        }
        ProfileManager.inst.GiftFriend(profileData, gummyStack);
        EventManager.FireJellyPickup(gummyStack, position);
    }

    // -------------------------------------------------------------------
    // OnJellyPickup
    // Get base score after each pickup and increment combo.
    // -------------------------------------------------------------------
    void OnJellyPickup(int baseScore, Vector2 position)
    {
        _currentCombo++;

        if (_currentCombo == 1) // Show the score on the first pickup.
        {
            scoreInfo.enabled = true;
            scoreInfoMovementPickup.enabled = true;
            scoreInfoMovementPickup.SetPosition(position); // Set the gummy pickup position
        }
        else if (_currentCombo > 2)
        {
            scoreInfo.SetMult(_currentCombo); // Handles spawning Jelly cloud

            // Sound Effect Strategy
            if (_currentCombo == 4)
            {
                SoundKit.instance.playSound(AudioManager.inst.acComboA, 0.9f);
            }
            else if (_currentCombo == 5)
            {
                SoundKit.instance.playSound(AudioManager.inst.acComboB, 0.9f);
            }
            else if (_currentCombo >= 6)
            {
                SoundKit.instance.playSound(AudioManager.inst.acComboC, 0.9f);
            }
        }

        // Increment the base score, combo & play sounds
        _baseScore += baseScore;
        scoreInfo.SetBaseScore(_baseScore);
        float pitch = 1f + (_currentCombo - 1) * 0.1f;
        SoundKit.instance.playPitchedSound(AudioManager.inst.acPickup, pitch);


        // If the player is resting automatically tally up the score
        if (Player.inst.IsResting())
        {
            StartCoroutine("LandCollectCR");
        }
    }

    // -------------------------------------------------------------------
    // OnPlayerLand
    // Collects after a short delay for the right visual effect
    // -------------------------------------------------------------------
    private void OnPlayerLand(Collision2D coll)
    {
        StartCoroutine("LandCollectCR");
    }

    // -------------------------------------------------------------------
    // LandCollectCR
    // Wait a bit and then collect the score.
    // -------------------------------------------------------------------
    private IEnumerator LandCollectCR()
    {
        // Eg: Touched air (tip of foot), hits bottom tile, takes up 1 - 2 third seconds to have the effect dip
        yield return new WaitForSeconds(0.75f);
        Collect();
    }

    // -------------------------------------------------------------------
    // OnGameOver
    // When game is over collect all points.
    // -------------------------------------------------------------------
    void OnGameOver(KillType killType)
    {
        GameOverScoreHelper.inst.TriggerGameOver(_currentCombo > 0);
        Collect();
    }

    // -------------------------------------------------------------------
    // Collect
    // Stop the current land delay and collect score.
    // -------------------------------------------------------------------
    void Collect()
    {
        StopCoroutine("LandCollectCR");

        if (_currentCombo > 0)
        {
            if (_currentCombo <= 2)
            {
                _currentCombo = 1;
            }
            else
            {
                EventManager.FireCombo(_currentCombo);
            }
            OnAnimationComplete();
        }
    }

    // -------------------------------------------------------------------
    // OnAnimationComplete
    // Once collected score fires off the event to the EventManager about the score that
    // has been collected.
    // -------------------------------------------------------------------
    void OnAnimationComplete()
    {      

        scoreInfo.SetModifierEnabled(false);
        scoreInfo.enabled = false;

        if (_baseScore > 0)
        {
            EventManager.FireAddScore(_baseScore * _currentCombo, _currentCombo, ScoreType.Gummy);

        }

        _currentCombo = 0;
        _baseScore = 0;
    }
}

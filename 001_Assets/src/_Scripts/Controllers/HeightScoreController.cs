using UnityEngine;
using System.Collections;

public class HeightScoreController : MonoBehaviour 
{
    // Objects
    public ScoreInfo scoreInfo; // The score info label that shows the score
    public ScoreInfoMovementHeight scoreInfoMovementHeight; // The movement script for the score info label

    // Variables
    private int _lastHeight; // The last height measured
    private int _currentAdd; // The points to be added on the multiplier
    private int _baseScore; // The current score to display

	// -------------------------------------------------------------------
	// Awake
	// -------------------------------------------------------------------
	void Awake () 
    {
        // Listen to events
        EventManager.onPlayerLand += OnPlayerLand; // Listens to player land events
        EventManager.onStartShortcut += OnStartShortcut; // Listens to any shortcut instigations

	}

    // -------------------------------------------------------------------
    // OnStartShortcut
    // When a shortcut is taken, start counting from the shortcut height.
    // -------------------------------------------------------------------
    private void OnStartShortcut(int height)
    {
        _lastHeight = height;
    }

    // -------------------------------------------------------------------
    // OnEnable
    // -------------------------------------------------------------------
    void OnEnable()
    {
        // Listen to events
        EventManager.onGameSetup += OnGameSetup; // Listens to the game to start / initial setup
        SessionData.onHeightReached += OnCurrentMaxHeightChanged; // Listens to when the height changes
        EventManager.onJellyPressed += Collect; // Listens to any jelly pressed events
        EventManager.onGameOver += OnGameOver; // Listens to the game over event
    }

    // -------------------------------------------------------------------
    // OnDisable
    // -------------------------------------------------------------------
    void OnDisable()
    {
        // Stop listening to events
        EventManager.onGameSetup -= OnGameSetup;
        SessionData.onHeightReached -= OnCurrentMaxHeightChanged;
        EventManager.onJellyPressed -= Collect;
        EventManager.onGameOver -= OnGameOver;
    }

    // -------------------------------------------------------------------
    // OnGameSetup
    // When the game is setup, zero-out all the values.
    // -------------------------------------------------------------------
    void OnGameSetup()
    {
        _lastHeight = 0;
        _currentAdd = 0;
        _baseScore = 0;
        SessionData.inst.score = 0;
        scoreInfo.enabled = false;
    }

    // -------------------------------------------------------------------
    // OnCurrentMaxHeightChanged
    // When the height changes, calculate the new score.
    // -------------------------------------------------------------------
    private void OnCurrentMaxHeightChanged(float height)
    {
        // Round the height to get a consistent score per height, we don't want partial unit counting.
        int roundedHeight = Mathf.FloorToInt(height);

        // Dirty - while loop to track ALL height ranges between frames.
        while (_lastHeight < roundedHeight)
        {
            if (_baseScore == 0)
            {
                // On our first step up, enable all score info related objects
                _currentAdd = 0;
                scoreInfo.enabled = true;
                scoreInfoMovementHeight.enabled = true;
            }

            // Basic F-N of 1
            _baseScore++;

            // Set the base score label to visualize
            scoreInfo.SetBaseScore(_baseScore);


            // Play pitched height up clip
            float pitch = 1f + _baseScore * 0.1f; // Pitch goes up by 0.1 for every new baseScore
            SoundKit.instance.playPitchedSound(AudioManager.inst.acHeightUp, pitch);                

            // Combo check every 5 points
            if (_baseScore % 5 == 0)
            {
                // 1st interval: 0 + 5 = 5
                // 2nd interval: 5 + 5 = 10
                // 3rd interval: 10 + 5 = 15
                _currentAdd += 5;

                // Set the score modifier label to visualize
                scoreInfo.SetAddPoints(_currentAdd);

                // Play pitched combo sound
                float pitchCombo = 1f + (_currentAdd / 5) * 0.1f;
                SoundKit.instance.playPitchedSound(AudioManager.inst.acHeightCombo, pitchCombo);
            }

            // Set the score variables
            _lastHeight++;

        }
    }

    // -------------------------------------------------------------------
    // OnPlayerLand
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
        yield return new WaitForSeconds(0.75f);
        Collect();
    }

    // -------------------------------------------------------------------
    // OnGameOver
    // -------------------------------------------------------------------
    void OnGameOver(KillType killType)
    {
        GameOverScoreHelper.inst.TriggerGameOver(_baseScore > 0); // Grab the score using the game over score helper
        Collect();
    }

    // -------------------------------------------------------------------
    // Collect
    // -------------------------------------------------------------------
    void Collect()
    {

        StopCoroutine("LandCollectCR");

        if (_baseScore > 0)
        {
            if (_currentAdd <= 2)
            {
                _currentAdd = 0;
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
            EventManager.FireAddScore(_baseScore + _currentAdd, _currentAdd / 5, ScoreType.Jump);
        }

        // Reset variables
        _currentAdd = 0;
        _baseScore = 0;
    }
}

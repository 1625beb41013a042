using UnityEngine;
using System.Collections;

public class TutorialHand : MonoBehaviour 
{
    // The target to move to
    public Vector3 to;

    // The designated wait duration before the tutorial shows up
    public float waitDuration = 1f;

    // The duration per transition (to/from)
    public float duration = 1f;

    SpriteRenderer _sprite;
    GoTween _tween;
    
    void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();

        // Built once here, so later edits to to or duration have no effect. An iteration count of
        // -1 loops forever, jumping back to the start each cycle.
        _tween = new GoTween(transform, duration, new GoTweenConfig().localPosition(to).setEaseType(GoEaseType.ExpoInOut).setIterations(-1, GoLoopType.RestartFromBeginning));        
        Go.addTween(_tween);
        // Holds the hand at its start position until ShowTutorialCR restarts the tween.
        _tween.rewind();

        EventManager.onLaunch += OnLaunch;
        EventManager.onGameCleanup += OnGameCleanup;

        _sprite.enabled = false;
    }

    void OnDestroy()
    {
        EventManager.onLaunch -= OnLaunch;
        EventManager.onGameCleanup -= OnGameCleanup;
    }

    /*
     * If the game ends soon after the beginning, fire the Cancel() removal of course.
     */
    void OnGameCleanup()
    {
        Cancel();
    }

    /*
     * Only show the tutorial if the player's best height is ten or above.
     */
    void OnLaunch()
    {
        if (SaveManager.inst.bestHeight >= 10)
        {
            // Ugly: Listen for jelly pressed before the tutorial plays
            EventManager.onJellyPressed += OnJellyPressed;
            StartCoroutine("ShowTutorialCR");
        }
    }

    /*
     * Too late for the tutorial to show - remove hand.
     */
    void OnJellyPressed()
    {
        Cancel();
    }

    private IEnumerator ShowTutorialCR()
    {
        yield return new WaitForSeconds(waitDuration);
        _tween.restart(true);
        _sprite.enabled = true;
    }

    /*
     * Reset back to starting position
     */
    void Cancel()
    {
        // Removing a handler that was never added is harmless, so Cancel can run on cleanup even
        // without a launch.
        EventManager.onJellyPressed -= OnJellyPressed;
        _sprite.enabled = false;
        _tween.rewind();
        // Stopping by name only works because the coroutine was started by name. This keeps a
        // pending wait from showing the hand later.
        StopCoroutine("ShowTutorialCR");
    }
}

/*
 * Drives one mission card: Setup binds a Mission and fills its labels, while Show, Hide, SwipeIn
 * and SwipeOut animate the card by tweening the fill, ypos and xpos properties. Each setter moves
 * UI anchors or the fill sprite as its tween advances. Both Complete overloads tween the fill to
 * full and then reveal the checkmark with a sound. Awake looks up the child objects by name and
 * starts the card hidden, so it must run before any other call.
 */
using UnityEngine;
using System.Collections;

public class UIMission : MonoBehaviour 
{
    [HideInInspector]
    public bool isShowing;
    /// <summary>
    /// Stays null until Setup; UpdateState and the checkmark logic treat a null mission as nothing
    /// to show.
    /// </summary>
    public Mission mission { get; private set; }

    // Objects
    UILabel _lblXp;
    UILabel _lblInfo; // Sublabel (eg: [1/3])
    GameObject _goCheckmark;
    UI2DSprite _sprtFill; // Foreground
    UIWidget _widget; // Overarching widget

    /// <summary>
    /// Target count for CompleteProgressCR, kept here because a coroutine started by name receives
    /// only one argument, the text.
    /// </summary>
    int _max;
    float _fill;

    float _ypos;
    float _xpos;
    
    public float fill
    {
        get { return _fill;}
        set 
        {
            _fill = value;

            // Values at or below 0.001 hide the sprite instead of positioning it; above that, the
            // right anchor runs from -245 at 0 to -3 at 1, so 0.5 gives -124.
            bool isEnabled = _fill > 0.001f;
            // If enabled, then update the value of the fill.
            if (isEnabled)
            {
                _sprtFill.rightAnchor.absolute = (int)Mathf.Lerp(-245f, -3f, _fill);
            }
            _sprtFill.enabled = isEnabled;            
        }
    }

    public float ypos 
    {
        get { return _ypos; }
        set 
        { 
            _ypos = value; 
            _widget.topAnchor.absolute = (int)_ypos; 
        }
    }

    public float xpos
    {
        get { return _xpos; }
        set 
        { 
            _xpos = value;
            // Keeps the widget 400 units wide and centred on xpos; SwipeIn's 1024 gives anchors of
            // 824 and 1224.
            _widget.leftAnchor.absolute = (int)_xpos - 200; 
            _widget.rightAnchor.absolute = (int)_xpos + 200; 
        }
    }

    void Awake()
    {
        _lblXp = transform.FindChild("LblXp").GetComponent<UILabel>();
        _lblInfo = transform.FindChild("LblInfo").GetComponent<UILabel>();
        _goCheckmark = transform.FindChild("Checkmark").gameObject;
        _sprtFill = transform.FindChild("SprtFill").GetComponent<UI2DSprite>();
        _widget = GetComponent<UIWidget>();
        // Snaps the card to its hidden position with all children inactive until Show or SwipeIn.
        Hide(true);
    }

    public void Setup(Mission mission)
    {
        this.mission = mission;
        UpdateState();
    }

    // Refreshes the labels and the fill from the current mission
    void UpdateState(bool showStatus=false)
    {
        if (mission == null)
            return;

        int max = 0;
        int current = 0;

        showStatus = showStatus && !mission.completed;

        _lblXp.text = mission.xp.ToString();

        if (max > 0)
            SetProgress(current, max, mission.GetText(showStatus));
        else // No progress
        {
            _lblInfo.text = mission.GetText(showStatus);

            // Without progress counts the fill is all or nothing: full for a completed mission,
            // otherwise zero, which also hides the fill sprite.
            fill = (mission.completed) ? 1 : 0;
        }
    }

    public void Complete()
    {
        // Starting at 0.1 keeps the sprite above the hide threshold, so the whole 0.5 second tween
        // to full is visible.
        fill = 0.1f;
        SoundKit.instance.playSound(AudioManager.inst.acMissionFill, 0.9f);

        
        // The tween finds the fill property by its name string and ignores Time.timeScale, so it
        // still runs at a zero time scale; renaming the property would break it.
        Go.to(this, 0.5f, new GoTweenConfig()
            .floatProp("fill", 1f)
            .onComplete(OnFillTweenComplete)
            .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
    }


    public void Complete(int max, string text)
    {
        _max = max;
        StartCoroutine("CompleteProgressCR", text);
    }

    // Hides all canvas objects and resets position out
    public void Hide(bool skip=false, float delay=0)
    {
        // isShowing turns false at once, even while the animated hide is still moving; the
        // children deactivate only when that tween completes.
        isShowing = false;
        if (skip)
        {
            ypos = 100f;
            SetActiveState(false);
        }
        else
        {
            Go.to(this, 0.2f, new GoTweenConfig()
                .floatProp("ypos", 100f)
                .onComplete(OnHideComplete)
                .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
                .setDelay(delay));
        }
    }

    private void StopAllTweens()
    {
        Go.killAllTweensWithTarget(this);
    }

    // Bring height up, set active state, as well. also update state
    public void Show(float height, bool skip=false, float delay=0, bool showStatus = false)
    {
        isShowing = true;
        // Killing pending tweens first keeps an unfinished Hide tween from deactivating the
        // children after they are shown again.
        StopAllTweens();
        SetActiveState(true);
        UpdateState(showStatus);

        xpos = 0f; // Showing a regular mission...
        
        if (skip)
        {
            ypos = height;
        }
        else
        {
            MoveDown(height, delay);
        }
    }

    public void SwipeIn(float height, float delay=0)
    {
        ypos = height;
        SetActiveState(true);
        UpdateState();

        xpos = 1024f;

        Go.to(this, 0.2f, new GoTweenConfig()
            .floatProp("xpos", 0f)
            .setEaseType(GoEaseType.BackOut)
            .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
            .setDelay(delay)
            .onIterationStart(TweenSound));
    }

    public void SwipeOut(float delay = 0)
    {
        // Only slides the card to -1024; it leaves the children active and isShowing unchanged.
        Go.to(this, 0.2f, new GoTweenConfig()
            .floatProp("xpos", -1024f)
            .setEaseType(GoEaseType.Linear)
            .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
            .setDelay(delay)
            .onIterationStart(TweenSound));
    }

    private void MoveDown(float height, float delay=0)
    {
        Go.to(this, 0.2f, new GoTweenConfig()
            .floatProp("ypos", height)
            .setEaseType(GoEaseType.BackOut)
            .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate)
            .setDelay(delay)
            .onIterationStart(TweenSound));
    }

    private void TweenSound(AbstractGoTween tween)
    {
        SoundKit.instance.playSound(AudioManager.inst.acSwosh, 0.9f, 1.4f);
    }

    private void SetProgress(int current, int max, string text)
    {
        _lblInfo.text = string.Format("[{0}/{1}] {2}", current, max, text);
        fill = (float)current / (float)max;
    }

    // After the max is reached, play tween and enable checkmark
    private IEnumerator CompleteProgressCR(string text)
    {
        // Shows one short of the target first, so max 3 gives [2/3] and a fill of about 0.667; the
        // fill then tweens to 1, and after 0.25 seconds the label switches to [3/3].
        SetProgress(_max - 1, _max, text);

        Go.to(this, 0.5f, new GoTweenConfig()
            .floatProp("fill", 1f)
            .onComplete(OnFillTweenComplete)
            .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));

        SoundKit.instance.playSound(AudioManager.inst.acMissionFill, 0.9f);

        // Wait a quarter to go
        yield return new WaitForSeconds(0.25f);

        _lblInfo.text = string.Format("[{0}/{1}] {2}", _max, _max, text);        
    }

    private void OnFillTweenComplete(AbstractGoTween tween)
    {
        SoundKit.instance.playSound(AudioManager.inst.acMissionCheck);
        _goCheckmark.SetActive(true);
    }

    private void OnHideComplete(AbstractGoTween tween)
    {
        SetActiveState(false);
    }

    // Toggle all children UI labels -- visible as long they are not within the card.
    private void SetActiveState(bool isActive)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Every direct child is toggled, the checkmark included, which is why its state is set
            // again below.
            transform.GetChild(i).gameObject.SetActive(isActive);
        }

        // Checkmark goes off for anything being SET ACTIVE FALSE & ALWAYS visible when canvas is showing
        if (isActive)
        {
            // When activating, the checkmark ends up visible only for a completed mission and
            // stays hidden when no mission is set.
            _goCheckmark.SetActive(mission != null && mission.completed);
        }
    }
}

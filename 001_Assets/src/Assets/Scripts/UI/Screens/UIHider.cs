/*
 * Slides a widget in (tween forward) or out (tween reverse) and reports finished moves through
 * onMoveComplete, with true meaning forward. OnTweenFinished only raises the event after Show or
 * Hide has armed _listenFinished. Skip jumps to an end state silently, and anchors run once and
 * are disabled when the object is disabled.
 */
using UnityEngine;

public class UIHider : MonoBehaviour 
{
    /// <summary>
    /// An empty default handler means the event can be raised without a null check.
    /// </summary>
    public event System.Action<bool> onMoveComplete = a => {};

    public bool isShowing { get; private set; }
    private UITweener _tweener;
    private bool _listenFinished;

    void Awake()
    {
        isShowing = false;
        _listenFinished = false;
        UIAnchor[] anchors = GetComponents<UIAnchor>();
        foreach(UIAnchor a in anchors)
        {
            a.runOnlyOnce = true;
        }
        _tweener = GetComponent<UITweener>();
    }

    void OnDisable()
    {
        UIAnchor[] anchors = GetComponents<UIAnchor>();
        foreach(UIAnchor a in anchors)
        {
            a.enabled = false;
        }
    }

    public void Show()
    {
        isShowing = true;
        // The first play and reset put the tween at its start with the flag cleared, so only the
        // second play's completion is reported.
        _listenFinished = false;
        _tweener.PlayForward();
        _tweener.ResetToBeginning();
        _listenFinished = true;
        _tweener.PlayForward();
    }

    public void Hide()
    {
        isShowing = false;
        _listenFinished = false;
        _tweener.PlayReverse();
        _tweener.ResetToBeginning();
        _listenFinished = true;
        _tweener.PlayReverse();
    }

    /// <summary>
    /// Jumps to the end of the requested direction without animating: playing the opposite way and
    /// then resetting samples that end. Disabling the tweener stops it, and no onMoveComplete is
    /// raised.
    /// </summary>
    public void Skip(bool isForward = true)
    {
        isShowing = isForward;
        _listenFinished = false;
        if(isForward)
        {
            _tweener.PlayReverse();
        }
        else
        {
            _tweener.PlayForward();
        }
        _tweener.ResetToBeginning();
        _tweener.enabled = false;
    }

    public void OnTweenFinished()
    {
        if(_listenFinished)
        {
            onMoveComplete(_tweener.direction == AnimationOrTween.Direction.Forward);
        }
    }
}

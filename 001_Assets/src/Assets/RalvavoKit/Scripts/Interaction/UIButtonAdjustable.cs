/*
 * An NGUI button that shows its state by raising a foreground widget above a shadow widget,
 * tinting the foreground, and switching its 2D collider and two optional highlight sprites on or
 * off. NGUI input callbacks map to states through SetState. SetState applies the visuals through
 * SetBtnValues, which snaps or tweens buttonHeight with the Go tween library. Initialization is
 * lazy: each input path calls OnInit first when needed, and OnInit captures the original anchors
 * and colors that later offsets and tints are based on. Select, deselect and click are also raised
 * as C# events.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// This script adds the ability to show state changes on the specified widgets, such as a different color, or an animation.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Button Adjustable")]
public class UIButtonAdjustable : UIWidgetContainer
{
    /// <summary>
    /// The empty default handlers let these events be invoked without a null check.
    /// </summary>
    public event System.Action onClickEvent = () => { };
    public event System.Action onSelectEvent = () => { };
    public event System.Action onDeselectEvent = () => { };

    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
        Selected,
        Attention,
    }

    /// <summary>
    /// Is non-null only while OnClick runs the onClick delegates. While it is set, further clicks
    /// are ignored.
    /// </summary>
    public UIButtonAdjustable current;
    public Color disabledColor = Color.grey;
    public Color hoverColor = Color.black;
    public Color selectedColor = Color.black;
    /// <summary>
    /// Sets the raised height for Normal. Hover uses upOffset-2, Pressed uses 0, and Attention
    /// pulses to twice this value.
    /// </summary>
    public int upOffset = 10;
    /// <summary>
    /// List of delegates to call when the button is clicked.
    /// </summary>
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [System.NonSerialized]
    protected bool mInitDone = false;
    [System.NonSerialized]
    protected UIWidget mWidget;
    [System.NonSerialized]
    protected UIButtonAdjustable.State mState = UIButtonAdjustable.State.Pressed;

    [SerializeField]
    [HideInInspector]
    protected UIWidget mFG;
    [HideInInspector]
    [SerializeField]
    protected UIWidget mShadow;
    /// <summary>
    /// Slot 0 comes from child SpecBR and slot 1 from child SpecTL. Either can be null when that
    /// child is missing.
    /// </summary>
    private UI2DSprite[] mHighlights;
    private Color mOriginalFgColor;
    private GoTween mTween;

    /// <summary>
    /// These base values are captured in OnInit, and buttonHeight adds its offset to them.
    /// </summary>
    private int mOriginalAnchorBottom;
    private int mOriginalAnchorTop;
    private int mButtonHeight;

    /// <summary>
    /// The setter moves both foreground anchors by the same amount, so the foreground moves without
    /// resizing. Example: original bottom 0 and top 40 with a height of 10 give 10 and 50. Go
    /// tweens set this property by the name "buttonHeight".
    /// </summary>
    public int buttonHeight
    {
        get
        {
            return this.mButtonHeight;
        }
        set
        {
            this.mButtonHeight = value;
            this.mFG.bottomAnchor.absolute = this.mOriginalAnchorBottom + this.mButtonHeight;
            this.mFG.topAnchor.absolute = this.mOriginalAnchorTop + this.mButtonHeight;
        }
    }

    public UIWidget foregroundWidget
    {
        get
        {
            return this.mFG;
        }
        set
        {
            if (this.mFG != value)
            {
                this.mFG = value;
            }
        }
    }

    /// <summary>
    /// Sprite for the area below the button. Its color will be used for the selected color.
    /// </summary>
    public UIWidget shadowWidget
    {
        get
        {
            return this.mShadow;
        }
        set
        {
            if (this.mShadow != value)
            {
                this.mShadow = value;

            }
        }
    }

    public UIButtonAdjustable.State state
    {
        get
        {
            return this.mState;
        }
        set
        {
            this.SetState(value);
        }
    }

    /// <summary>
    /// Save the initial colors.
    /// </summary>
    void Awake()
    {
        if (!this.mInitDone)
        {
            this.OnInit();
        }
    }

    /// <summary>
    /// Reads mFG and mShadow, so both must be assigned before any input or state change reaches the
    /// button.
    /// </summary>
    protected virtual void OnInit()
    {
        this.mInitDone = true;
        this.mWidget = this.gameObject.GetComponent<UIWidget>();

        mHighlights = new UI2DSprite[2];
        Transform t = this.transform.FindChild("SpecBR");
        if (t != null)
            mHighlights[0] = t.GetComponent<UI2DSprite>();

        t = this.transform.FindChild("SpecTL");
        if (t != null)
            mHighlights[1] = t.GetComponent<UI2DSprite>();

        mOriginalAnchorBottom = mFG.bottomAnchor.absolute;
        mOriginalAnchorTop = mFG.topAnchor.absolute;
        // Passes the current hoverColor and selectedColor so that a black value still triggers the
        // derived defaults.
        this.SetColors(this.mFG.color, this.mShadow.color, this.hoverColor, this.selectedColor);
    }

    /// <summary>
    /// Black means "not set". Hover then becomes the foreground lightened by 0.1 per channel, for
    /// example (0.5, 0.2, 0.2) becomes (0.6, 0.3, 0.3). Selected then falls back to the shadow
    /// color. The resolved colors are stored in the fields.
    /// </summary>
    public void SetColors(Color fgColor, Color shadowColor, Color hoverColor, Color selectedColor)
    {
        this.mShadow.color = shadowColor;
        mOriginalFgColor = fgColor;

        if (hoverColor == Color.black)
        {
            this.hoverColor = new Color(mOriginalFgColor.r + 0.1f, mOriginalFgColor.g + 0.1f, mOriginalFgColor.b + 0.1f, mOriginalFgColor.a);
        }
        else
        {
            this.hoverColor = hoverColor;
        }

        if (selectedColor == Color.black)
        {
            this.selectedColor = shadowColor;
        }
        else
        {
            this.selectedColor = selectedColor;
        }
        SetFgColor();
    }

    /// <summary>
    /// When the object gets enabled, refresh the hover state.
    /// </summary>
    protected virtual void OnEnable()
    {
        // With a controller the hover state follows the selected object, with a mouse it follows
        // the hovered object, and otherwise a leftover Pressed state is cleared to Normal.
        if (this.mInitDone)
        {
            if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                this.OnHover((UICamera.selectedObject == this.gameObject));
            }
            else if (UICamera.currentScheme == UICamera.ControlScheme.Mouse)
            {
                this.OnHover((UICamera.hoveredObject == this.gameObject));
            }
            else if (this.mState == State.Pressed)
            {
                this.SetState(State.Normal);
            }
        }
    }

    protected virtual void OnDisable()
    {
    }

    /// <summary>
    /// If the object should support the "hover" state, it will use this method.
    /// </summary>
    protected virtual void OnHover(bool isOver)
    {
        if (!mInitDone)
        {
            OnInit();
        }
        // Hover never moves the button out of Selected or Disabled.
        if (this.mState != UIButtonAdjustable.State.Selected)
        {
            if (this.mState != UIButtonAdjustable.State.Disabled)
            {
                this.SetState((!isOver) ? State.Normal : State.Hover);
            }
        }
    }

    /// <summary>
    /// If the object should support the "pressed" state, it will use this method.
    /// </summary>
    protected virtual void OnPress(bool isPressed)
    {
        // Ignored when there is no current touch. On release over the button it goes to Hover for
        // a controller, or for a mouse that still hovers it, and otherwise to Normal unless it is
        // Selected. A release elsewhere always sets Normal, even from Selected.
        if (UICamera.currentTouch != null)
        {
            if (!mInitDone)
            {
                this.OnInit();
            }
            if (isPressed)
            {
                this.SetState(State.Pressed);
            }
            else if (UICamera.currentTouch.current == this.gameObject)
            {
                if (UICamera.currentScheme == UICamera.ControlScheme.Controller)
                {
                    this.SetState(State.Hover);
                }
                else if (UICamera.currentScheme == UICamera.ControlScheme.Mouse && UICamera.hoveredObject == this.gameObject)
                {
                    this.SetState(State.Hover);
                }
                else if (this.state != State.Selected)
                {
                    this.SetState(State.Normal);
                }
            }
            else
            {
                this.SetState(State.Normal);
            }
        }
    }

    protected virtual void OnDragOver()
    {
        if (!mInitDone)
        {
            this.OnInit();
        }
        this.SetState(State.Pressed);
    }

    protected virtual void OnDragOut()
    {
        if (!mInitDone)
        {
            this.OnInit();
        }
        this.SetState(State.Normal);
    }
	
	
	protected virtual void OnSelect(bool isSelected)
    {
        // Deselection always passes through OnHover(false), while selection only counts under the
        // controller scheme.
        if (isSelected == false || UICamera.currentScheme == UICamera.ControlScheme.Controller)
        {
            OnHover(isSelected);
        }
    }

    /// <summary>
    /// Change the visual state.
    /// </summary>
    public virtual void SetState(UIButtonAdjustable.State state)
    {
        // Does nothing when the state is unchanged. Leaving Selected raises onDeselectEvent before
        // the new visuals are applied. The widget is tinted grey only for Disabled.
        if (!mInitDone)
        {
            this.mInitDone = true;
            this.OnInit();
        }
        if (this.mState != state)
        {
            UIButtonAdjustable.State prevState = this.mState;
            this.mState = state;
            if (prevState == UIButtonAdjustable.State.Selected)
            {
                onDeselectEvent();
            }
            this.mWidget.color = (this.mState != State.Disabled) ? Color.white : new Color(0.7f, 0.7f, 0.7f);

            switch (this.mState)
            {
                case State.Hover:
                    // Hover reached from Pressed rises over 0.3 seconds, and from any other state
                    // it snaps to place.
                    if (prevState == UIButtonAdjustable.State.Pressed)
                    {
                        SetBtnValues(true, this.upOffset-2, 0.3f);
                    }
                    else
                    {
                        SetBtnValues(true, this.upOffset-2);
                    }

                    break;
                case State.Pressed:
                    SetBtnValues(true, 0);
                    break;
                case State.Disabled:
                    // Disabled and Selected both sit flat with the collider and highlights off, so
                    // the button takes no further input until its state changes.
                    SetBtnValues(false, 0, 0, false);
                    break;
                case State.Selected:
                    SetBtnValues(false, 0, 0, false);
                    onSelectEvent();
                    break;
                case State.Attention:
                    // SetBtnValues stops any running AttentionCR, so the pulse is started after
                    // it. Any later state change stops the pulse again. Attention also raises
                    // onSelectEvent.
                    SetBtnValues(true, this.upOffset,0.3f);
                    StartCoroutine("AttentionCR", 1.5f);
                    onSelectEvent();
                    break;
                default:
                    // Normal rises back to upOffset over 0.3 seconds.
                    SetBtnValues(true, this.upOffset, 0.3f);
                    break;
            }
        }
    }

    /// <summary>
    /// When the click event happens, set a "current" variable and let the delegates do their actions.
    /// </summary>
    protected virtual void OnClick()
    {
        // The onClick delegates run while current is set, and onClickEvent fires after current is
        // cleared.
        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;

            onClickEvent();
        }
    }

    #region private methods
    /// <summary>
    /// Relies on mState already holding the new state, because SetFgColor reads it. A positive
    /// duration starts a BackOut tween to yOffset. Zero duration completes any stored tween first,
    /// so it cannot move the button after the snap.
    /// </summary>
    private void SetBtnValues(bool collEnabled, int yOffset=0,float duration = 0, bool highlightsEnabled = true)
    {
        SetFgColor();

        this.collider2D.enabled = collEnabled;

        if (mHighlights[0] != null)
        {
            mHighlights[0].enabled = highlightsEnabled;
        }
        if (mHighlights[1] != null)
        {
            mHighlights[1].enabled = highlightsEnabled;
        }

        StopCoroutine("AttentionCR");

        if (duration > 0)
        {
            mTween = Go.to(this, duration, new GoTweenConfig().
                intProp("buttonHeight", yOffset).
                setEaseType(GoEaseType.BackOut));
        }
        else
        {
            if (mTween != null) mTween.complete();
            this.buttonHeight = yOffset;
        }
    }

    /// <summary>
    /// Pressed, Normal and Attention all use the original foreground color.
    /// </summary>
    private void SetFgColor()
    {
        switch (mState)
        {
            case State.Hover:
                mFG.color = hoverColor;
                break;
            case State.Disabled:
                mFG.color = disabledColor;
                break;
            case State.Selected:
                mFG.color = selectedColor;
                break;
            default:
                mFG.color = mOriginalFgColor;
                break;
        }
    }

    /// <summary>
    /// Loops until StopCoroutine("AttentionCR") in SetBtnValues stops it. After each delay it
    /// bounces buttonHeight to upOffset*2 and back over two 0.15-second ping-pong iterations.
    /// </summary>
    IEnumerator AttentionCR(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            mTween = Go.to(this, 0.15f, new GoTweenConfig().
                intProp("buttonHeight", upOffset * 2).
                setIterations(2, GoLoopType.PingPong).
                setEaseType(GoEaseType.QuadOut));
        }
    }
    #endregion
}

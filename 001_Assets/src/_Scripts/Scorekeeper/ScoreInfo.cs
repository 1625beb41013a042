using UnityEngine;
using System;
using System.Collections;

// CLASS: ScoreInfo
// An informational score child label. Simple.
public class ScoreInfo : MonoBehaviour 
{
    public UILabel baseScoreLabel;
    public UILabel multLable;
    public UI2DSprite sprtBackground;

    public Sprite sprtBgBase;
    public Sprite sprtBgThree;
    public Sprite sprtBgFour;
    public Sprite sprtBgMore;

    public ParticleSystem psComboA;
    public ParticleSystem psComboB;
    public ParticleSystem psComboC;

    private Vector3 _originalScale;
    private Action _onAnimateToTopComplete = () => { };

	private void Awake () 
    {
        _originalScale = transform.localScale;
        // Replaces any inspector-assigned background with the first child UI2DSprite.
        sprtBackground = GetComponentInChildren<UI2DSprite>();
	}

    void Start()
    {
        // Disabling here runs OnDisable, which hides everything. Each later enable replays the
        // intro.
        enabled = false;
    }

    private void OnEnable()
    {
        // Starts almost invisible. IntroCR grows it back to the scale captured in Awake.
        transform.localScale = Vector3.one * 0.001f;
        SetModifierEnabled(false);

        // Anim Tweening: Bit of a grow out

        StartCoroutine("IntroCR");
    }

    void OnDisable()
    {
        StopCoroutine("IntroCR");
        baseScoreLabel.enabled = false;
        multLable.enabled = false;
        sprtBackground.enabled = false;
    }

    IEnumerator IntroCR()
    {
        yield return new WaitForSeconds(0.1f);
        baseScoreLabel.enabled = true;
        sprtBackground.enabled = true;
        transform.scaleTo(0.5f, _originalScale).easeType = GoEaseType.BackOut;
    }

    // Sets the score label
    public void SetBaseScore(int baseScore)
    {

        baseScoreLabel.text = baseScore.ToString();

        // Changes the background to set to different background depending on the base score.
        switch (baseScore)
        {
            case 1: // Same sprite on low
            case 2:
                sprtBackground.sprite2D = sprtBgBase;
                break;
            case 3:
                sprtBackground.sprite2D = sprtBgThree;
                break;
            case 4:
                sprtBackground.sprite2D = sprtBgFour;
                break;
            // Zero and negative scores also land here.
            default: // Last sprite for everything higher
                sprtBackground.sprite2D = sprtBgMore;
                break;
        }
    }

    // Changes the multiplier value
    public void SetMult(int mult)
    {
        SetModifierEnabled(true);

        // Mathf.Lerp clamps, so x3 or less scales 1, x7 scales 2 (0.5), and x11 or more stays at
        // 3.
        float correction = (mult - 3F) / 8F;
        multLable.transform.localScale = Vector3.one * Mathf.Lerp(1f, 3, correction);
        multLable.text = "x" + mult;

        // Multipliers below 4 play no effect. 4 plays A, 5 and 6 play B, 7 and up play C.
        switch (mult)
        {
            case 4:
                psComboA.Play(true);
                break;
            case 5:
            case 6:
                psComboB.Play(true);
                break;
            default:
                if (mult > 6) psComboC.Play(true);
                break;
        }
    }

    // Sets the Add amount
    public void SetAddPoints(int addPoints)
    {
        SetModifierEnabled(true);
        multLable.text = "+" + addPoints;
    }

    // Sets modifier enabled
    public void SetModifierEnabled(bool isEnabled)
    {   
        multLable.enabled = isEnabled;
    }

    /*
     * Tweens this label to the top of the screen and calls back once it gets there.
     */
    public void AnimateToTop(Action onAnimationComplete)
    {
        // Only the latest callback is kept. A second call before the tween ends replaces the
        // first.
        _onAnimateToTopComplete = onAnimationComplete;
        // Viewport (0.5, 1) is the top centre of the game camera.
        Vector3 worldTop = GameCameraModel.inst.camera.ViewportToWorldPoint(new Vector3(0.5f, 1, 0));
        transform.positionTo(0.3f, worldTop).setOnCompleteHandler(OnScoreInfoTweenComplete);
    }

    // After the existing tween, call the parent controller's anim complete.
    void OnScoreInfoTweenComplete(AbstractGoTween tween)
    {
        _onAnimateToTopComplete();
    }
}

/*
 * Shows either a highscore hint or a height-record hint, chosen by isHighscore, once XP collection
 * ends on the result screen. Setup writes the label text first, then Show slides the panel in
 * unless the result is far from the record. The panel slides out when the result screen hides, and
 * the container is deactivated after the reverse move.
 */
using UnityEngine;
using System.Collections;

public class UIScoreInfo : MonoBehaviour 
{
    public bool isHighscore = false;

    private UIHider _uiHider;
    private UILabel _lblInfo;
    private GameObject _goContainer;

    public void Show()
    {

        // The hint is skipped when the result is far from the record: highscore 1000 with score
        // 940 leaves a gap of 60, which is at least 50. Heights use a gap of 20.
        if (isHighscore && Singleton<SessionData>.inst.isNewHighscore == false &&
            Singleton<SaveManager>.inst.highscore - Singleton<SessionData>.inst.score >= 50)
        {
            return;
        }

        if (isHighscore == false && Singleton<SessionData>.inst.isNewBestHeight == false &&
            Singleton<SaveManager>.inst.bestHeight - Singleton<SessionData>.inst.iHeightReached >= 20)
        {
            return;
        }

        _goContainer.SetActive(true);
        _uiHider.Show();
    }

    public void Hide()
    {
        _uiHider.Hide();
    }

    void Awake()
    {
        Transform tContainer = transform.FindChild("Container");
        _goContainer = tContainer.gameObject;
        _lblInfo = tContainer.FindChild("LblInfo").GetComponent<UILabel>();
        _uiHider = GetComponent<UIHider>();
        _goContainer.SetActive(false);
        _uiHider.onMoveComplete += OnMoveComplete;
        EventManager.onXpCollectComplete += OnXpCollectComplete;
        ScreenManager.onHideStart += OnHideStart;
    }

    void OnHideStart(ScreenType screenType)
    {
        if(screenType == ScreenType.Result)
        {
            Hide();
        }
    }

    void Setup()
    {
        if(isHighscore)
        {
            // The text compares against SessionData's last record, while Show uses SaveManager's
            // values and the isNew flags.
            if(Singleton<SessionData>.inst.score > Singleton<SessionData>.inst.lastHighscore)
            {
                _lblInfo.text = "NEW HIGHSCORE!";
            }
            else
            {
                // For example, a last highscore of 500 with a score of 420 reads "80 pts to go!".
                int remaining = Singleton<SessionData>.inst.lastHighscore - Singleton<SessionData>.inst.score;
                _lblInfo.text = remaining.ToString() + " pts to go!";
            }

        }
        else
        {
            if(Singleton<SessionData>.inst.iHeightReached > Singleton<SessionData>.inst.lastBestHeight)
            {
                _lblInfo.text = "NEW HEIGHT RECORD!";
            }
            else
            {
                int remaining = Singleton<SessionData>.inst.lastBestHeight - Singleton<SessionData>.inst.iHeightReached;
                _lblInfo.text = remaining.ToString() + " m up to reach your record!";
            }
        }
    }

    void OnMoveComplete(bool isForward)
    {
        if(isForward == false)
        {
            _goContainer.SetActive(false);
        }
    }

    void OnXpCollectComplete()
    {
        Setup();
        // The highscore variant appears 0.5 s after the height variant.
        StartCoroutine("ShowWithDelayCR", isHighscore ? 0.5f : 0f);
    }

    IEnumerator ShowWithDelayCR(float delay)
    {
        yield return new WaitForSeconds(delay);
		SoundKit.instance.playSound(Singleton<AudioManager>.inst.acSwosh, 0.7f, 1.1f);
        Show();
    }
}

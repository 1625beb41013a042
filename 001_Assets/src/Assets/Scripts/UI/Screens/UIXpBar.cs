/*
 * Shows the player's level and XP progress bar while the Upgrades or Missions screens start
 * showing, or one second after a game result, and hides it when the Upgrades, Result or Missions
 * screens start hiding. Awake caches the child widgets, starts with the container inactive and
 * subscribes to screen, game-result and save events. Show activates the container and refreshes
 * both labels before the UIHider animates it in. The container is deactivated only once the
 * UIHider's backward move completes.
 */
using UnityEngine;
using System.Collections;

public class UIXpBar : MonoBehaviour 
{
    private UILabel _lblLvl;
    private UILabel _lblProgress;
    private UI2DSprite _sprtFillBar;
    private UIHider _uiHider;
    private GameObject _goContainer;
    private int _maxXp;

    private void Show()
    {
        _goContainer.SetActive(true);
        Setup();
        _uiHider.Show();
    }

    public void Hide()
    {
        // Hiding is skipped unless the hider reports it is showing.
        if(_uiHider.isShowing)
        {
            _uiHider.Hide();
        }
    }

    void Awake()
    {
        Transform tContainer = transform.FindChild("Container");
        _goContainer = tContainer.gameObject;
        _uiHider = GetComponent<UIHider>();
        _lblLvl = tContainer.FindChild("LblLvl").GetComponent<UILabel>();
        _lblProgress = tContainer.FindChild("LblProgress").GetComponent<UILabel>();
        _sprtFillBar = tContainer.FindChild("FillBar").GetComponent<UI2DSprite>();
        _goContainer.SetActive(false);
        _uiHider.onMoveComplete += OnMoveComplete;
        EventManager.onGameResult += OnGameResult;
        ScreenManager.onShowStart += OnScreenShowStart;
        ScreenManager.onHideStart += OnScreenHideStart;
        // The lambda leaves playSound at its default of true, so real level changes play the
        // level-up sound while Setup passes false.
        SaveManager.onPlayerLevelChanged += level => OnPlayerLevelChanged(level);
        SaveManager.onXpChanged += OnXpChanged;
    }

    void OnScreenShowStart(ScreenType screenType)
    {
        if(screenType == ScreenType.Upgrades || screenType == ScreenType.Missions)
        {
            Show();
        }
    }

    void OnScreenHideStart(ScreenType screenType)
    {
        if(screenType == ScreenType.Upgrades || screenType == ScreenType.Result || screenType == ScreenType.Missions)
        {
            Hide();
        }
    }

    void OnGameResult()
    {
        StartCoroutine("OnGameResultCR");
    }

    IEnumerator OnGameResultCR()
    {
        yield return new WaitForSeconds(1f);
        Show();
    }

    void OnXpChanged(int xp)
    {
        float t = 1f;
        // From level 10 on, t stays 1, so the bar is drawn full.
        if(Singleton<SaveManager>.inst.playerLevel >= 10)
        {
            _lblProgress.text = "xp = gummy";
        }
        else
        {
            int maxXp = Singleton<ExperienceManager>.inst.xpToNextLevel;
            _lblProgress.text = xp + "/" + maxXp;
            t = (float)xp / maxXp;
        }
        // The right anchor runs from -271 at t = 0 to -3 at t = 1; for example, 50 of 100 XP gives
        // t = 0.5 and an anchor of -137.
        _sprtFillBar.rightAnchor.absolute = (int)Mathf.Lerp(-271, -3, t);
    }

    void OnPlayerLevelChanged(int playerLevel, bool playSound = true)
    {
        _lblLvl.text = playerLevel.ToString();
        if(playSound == true)
		{
			SoundKit.instance.playSound(Singleton<AudioManager>.inst.acXpLevelUp, 0.9f, 1f);
		}
    }

    void OnMoveComplete(bool isForward)
    {
        // Deactivating only after the reverse move keeps the bar visible while it slides out.
        if(isForward == false)
        {
            _goContainer.SetActive(false);
        }
    }

    void Setup()
    {
        OnXpChanged(Singleton<SaveManager>.inst.xp);
        OnPlayerLevelChanged(Singleton<SaveManager>.inst.playerLevel, false);
    }
}

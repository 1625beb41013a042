/*
 * Shows a level-up panel on the result screen. While that screen shows, player level changes slide
 * the panel in, and the next mission swap plays a level-up sound and particles. When the result
 * screen hides, the level listener is removed and the panel slides out; the container is
 * deactivated after the reverse move ends.
 */
using UnityEngine;

public class UIResultUpgrade : MonoBehaviour 
{
    private UIHider _uiHider;
    private GameObject _goContainer;
    private ParticleSystem _ps;

    private bool _levelChanged;

    public void Show()
    {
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
        _uiHider = GetComponent<UIHider>();
        _ps = GetComponentInChildren<ParticleSystem>();
        _goContainer.SetActive(false);
        _uiHider.onMoveComplete += OnMoveComplete;
        ScreenManager.onShowStart += OnShowStart;
        ScreenManager.onHideStart += OnHideStart;
        EventManager.onMissionSwapComplete += OnMissionSwapComplete;
    }

    void OnShowStart(ScreenType screenType)
    {
        if(screenType == ScreenType.Result)
        {
            _levelChanged = false;
            // The level listener exists only while the result screen is up, and the flag is reset
            // so older level changes cannot trigger the effects.
            SaveManager.onPlayerLevelChanged += OnPlayerLevelChanged;
        }
    }

    void OnPlayerLevelChanged(int newLevel)
    {
        _levelChanged = true;
        Show();
    }

    void OnHideStart(ScreenType screenType)
    {
        if(screenType == ScreenType.Result)
        {
            SaveManager.onPlayerLevelChanged -= OnPlayerLevelChanged;
            // Hide runs even if the panel was never shown.
            Hide();
        }
    }

    void OnMoveComplete(bool isForward)
    {
        if(isForward == false)
        {
            _goContainer.SetActive(false);
        }
    }

    void OnMissionSwapComplete()
    {
        // Sound and particles wait for the mission swap and play only if a level change occurred
        // during this result screen.
        if(_levelChanged)
        {
			SoundKit.instance.playSound(Singleton<AudioManager>.inst.acXpLevelUp);
            _ps.Play();
        }
    }
}

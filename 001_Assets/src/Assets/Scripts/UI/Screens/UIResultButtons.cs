/*
 * Keeps the result screen's buttons disabled from enable until the mission swap completes, then
 * enables them. If the player level changed in the meantime, the upgrades button gets Attention
 * once.
 */
using UnityEngine;

public class UIResultButtons : MonoBehaviour 
{
    public UIButtonAdjustable btnUpgrades;

    private UIButtonAdjustable[] _btns;
    private bool _focusUpgrades = false;

    void Awake()
    {
        Transform tContainer = transform.FindChild("Container");
        // Collects every button under Container; btnUpgrades is assigned separately in the
        // inspector.
        _btns = tContainer.GetComponentsInChildren<UIButtonAdjustable>();
        SaveManager.onPlayerLevelChanged += OnPlayerLevelChanged;
        EventManager.onMissionSwapComplete += OnMissionSwapComplete;
    }

    void OnEnable()
    {
        _focusUpgrades = false;
        SetButtonsEnabled(false);
    }

    void OnDisable()
    {

    }

    void OnPlayerLevelChanged(int level)
    {
        _focusUpgrades = true;
    }

    void OnMissionSwapComplete()
    {
        SetButtonsEnabled(true);
    }

    void SetButtonsEnabled(bool isEnabled)
    {
        if (isEnabled == false)
        {
            for (int i = 0; i < _btns.Length; i++)
            {
                _btns[i].SetState(UIButtonAdjustable.State.Disabled);
            }
            return;
        }

        for (int i = 0; i < _btns.Length; i++)
        {
            _btns[i].SetState(UIButtonAdjustable.State.Normal);
        }

        if (_focusUpgrades)
        {
            // This runs after the Normal loop, so it overrides btnUpgrades' state; clearing the
            // flag limits it to one level change.
            btnUpgrades.SetState(UIButtonAdjustable.State.Attention);
            _focusUpgrades = false;
        }
    }
}

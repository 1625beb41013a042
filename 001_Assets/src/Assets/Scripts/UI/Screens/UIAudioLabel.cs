/*
 * Shows "Audio: ON" or "Audio: OFF" from SaveManager's saved audio flag, on enable and whenever an
 * audio toggle event fires; the event's own argument is ignored.
 */
using UnityEngine;

public class UIAudioLabel : MonoBehaviour 
{
    private UILabel _lbl;

    void Awake()
    {
        _lbl = GetComponent<UILabel>();
        EventManager.onAudioToggled += OnAudioToggled;
    }

    void OnAudioToggled(bool isEnabled)
    {
        UpdateLabel();
    }

    void OnEnable()
    {
        UpdateLabel();
    }

    void UpdateLabel()
    {
        _lbl.text = Singleton<SaveManager>.inst.audioEnabled ? "Audio: ON" : "Audio: OFF";
    }
}

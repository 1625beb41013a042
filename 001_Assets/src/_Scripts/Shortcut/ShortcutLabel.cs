/*
 * Writes UpgradeManager's fastStartHeight into the label on each intro start, listening from Awake
 * until the object is destroyed.
 */
using UnityEngine;

public class ShortcutLabel : MonoBehaviour 
{
    private Label _label;

	void Awake()
    {
        _label = GetComponent<Label>();
        EventManager.onIntroStart += OnIntroStart;
    }

    void OnDestroy()
    {
        EventManager.onIntroStart -= OnIntroStart;
    }

    void OnIntroStart()
    {
        int shortcutHeight = UpgradeManager.inst.fastStartHeight;
        _label.text = shortcutHeight.ToString();
    }
}

/*
 * Writes the bundle version string into the label every time the label is enabled.
 */
using UnityEngine;

public class UIVersionLabel : MonoBehaviour 
{
    private UILabel _lbl;

    void Awake()
    {
        _lbl = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        _lbl.text = CurrentBundleVersion.version;
    }
}

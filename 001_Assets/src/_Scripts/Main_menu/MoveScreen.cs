/*
 * Pairs a screen type with this object's UIHider, cached in Awake, or fetched on first read if
 * Awake hasn't run yet.
 */
using UnityEngine;

public class MoveScreen : MonoBehaviour 
{
    UIHider _uiHider;
    public UIHider uiHider
    {
        get 
        {
            if (_uiHider == null)
            {
                _uiHider = GetComponent<UIHider>();
            }
            return _uiHider;
        }
    }

    public ScreenType screenType;

    void Awake()
    {
        _uiHider = GetComponent<UIHider>();
    }
}

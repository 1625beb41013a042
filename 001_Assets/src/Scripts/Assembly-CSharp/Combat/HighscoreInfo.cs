/*
 * While the connection manager reports no connection, the label shows a login prompt. Otherwise,
 * and whenever the object is disabled, the label stays hidden. The check runs only on enable.
 */
using UnityEngine;

public class HighscoreInfo : MonoBehaviour
{
    UILabel _lbl;

    public HighscoreInfo()
    {

    }

    void Awake()
    {
        _lbl = GetComponent<UILabel>();
    }

    void OnEnable()
    {
        Refresh();

    }

    void OnDisable()
    {
        _lbl.enabled = false;
    }

    void Refresh()
    {
        _lbl.enabled=false;

        if(!Singleton<ConnectionManager>.inst.isConnected)
        {
            _lbl.enabled = true;
            _lbl.text = "not logged in to facebook\nlogin to see highscores";
        }

    }
}

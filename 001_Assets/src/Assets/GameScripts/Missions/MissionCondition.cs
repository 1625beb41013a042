using UnityEngine;

/// <summary>
/// One condition of a mission, on the same GameObject as its Mission
/// </summary>
public abstract class MissionCondition : MonoBehaviour
{
    /// <summary>
    /// Colours the status part of a condition text, closed by "[-]"
    /// </summary>
    public const string ColorPrefix = " [FE8E21]";

    /// <summary>
    /// Raised when isValid is set, so the mission can check all its conditions
    /// </summary>
    public event System.Action onValidChanged = delegate { };

    private bool _isValid;

    public bool isValid
    {
        get { return _isValid; }
        protected set
        {
            _isValid = value;
            onValidChanged();
        }
    }

    public abstract void StartChecking();
    public abstract void StopChecking();
    public abstract string GetText(bool showStatus);
}

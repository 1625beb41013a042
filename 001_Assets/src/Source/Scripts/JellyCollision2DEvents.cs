/*
 * Turns the jelly collision messages this object receives into three C# events, enter, exit and
 * stay, that other scripts can subscribe to.
 */
using UnityEngine;

/// <summary>
/// Re-routes events from the JellyRoot to any delegates that subscribe to us
/// </summary>
public class JellyCollision2DEvents : MonoBehaviour
{
    /// <summary>
    /// Each event starts with an empty delegate, so raising it needs no null check when nobody
    /// subscribes.
    /// </summary>
    public event System.Action<JellySprite.JellyCollision2D> onCollisionEnter2D = delegate { };
    public event System.Action<JellySprite.JellyCollision2D> onCollisionExit2D = delegate { };
    public event System.Action<JellySprite.JellyCollision2D> onCollisionStay2D = delegate { };

    private void OnJellyCollisionEnter2D(JellySprite.JellyCollision2D collision)
    {
        onCollisionEnter2D(collision);
    }

    private void OnJellyCollisionExit2D(JellySprite.JellyCollision2D collision)
    {
        onCollisionExit2D(collision);
    }

    private void OnJellyCollisionStay2D(JellySprite.JellyCollision2D collision)
    {
        onCollisionStay2D(collision);
    }
}

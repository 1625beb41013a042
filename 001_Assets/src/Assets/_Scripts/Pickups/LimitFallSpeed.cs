/*
 * Caps downward speed each frame by clamping vertical velocity at fallSpeedLimit.
 */
using UnityEngine;

public class LimitFallSpeed : MonoBehaviour {
	public float fallSpeedLimit = -100.0f;
    
    void Update() {
        Vector2 velocity = rigidbody2D.velocity;
        if (velocity.y < fallSpeedLimit) {
            rigidbody2D.velocity = new Vector2(velocity.x, fallSpeedLimit);
        }
    }
}

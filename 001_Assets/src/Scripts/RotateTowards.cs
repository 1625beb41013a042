using UnityEngine;

/// <summary>
/// Pushes a body upright with torque whenever its z rotation leaves a dead zone of ±tolerance
/// degrees.
/// </summary>
public class RotateTowards : MonoBehaviour {
	public float maxTorqueForce = 1.0f;
    public float tolerance = 5.0f;
	public float maxAngle = 60.0f;

	void FixedUpdate() {
		float angle = transform.eulerAngles.z;
        // With the defaults, Mathf.Lerp clamps curve at 1, so full torque is reached at 55°; 27.5°
        // gives -0.5 torque.
        if (angle > tolerance && angle < 180f) {
            float curve = angle / (maxAngle - tolerance);
		    rigidbody2D.AddTorque(Mathf.Lerp(0, -maxTorqueForce, curve));
        } else if (angle < (360f - tolerance) && angle > 180f) {
            float curve = (360f - angle) / (maxAngle - tolerance);
            rigidbody2D.AddTorque(Mathf.Lerp(0, maxTorqueForce, curve));
        }
	}
}

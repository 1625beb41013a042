/*
 * Detects when a body's vertical speed stays low for a short while, such as near the top of a
 * jump, and then briefly slows global time. FixedUpdate runs a three-state machine: Neutral waits
 * for low vertical speed, Charging counts down while it stays low, and Airtime holds
 * Time.timeScale at timescaleTarget until its timer ends, then restores 1.
 */
using UnityEngine;

public class Airtime : MonoBehaviour {
	private enum State {
		Neutral,
		Charging,
		Airtime
	}
	
	private State _state;
	private float _chargeTimer;
	private float _airTimer;
	
	public float velocityMargin = 1.0f;
	public float chargeTime = 0.2f;
	public float airTime = 0.2f;
	
	public float timescaleTarget = 0.8f;
	
	void Start() {
		_state = State.Neutral;
	}
	
	void FixedUpdate() {
		switch(_state) {
		case State.Neutral:
			UpdateNeutral();
			break;
		case State.Charging:
			UpdateCharging();
			break;
		case State.Airtime:
			UpdateAirtime();
			break;
		default:
			break;
		}
	}
	
	void UpdateNeutral() {
		// Vertical speed exactly equal to velocityMargin neither starts charging here nor cancels
		// it in UpdateCharging.
		if (Mathf.Abs(rigidbody2D.velocity.y) < velocityMargin) {
			_chargeTimer = chargeTime;
			_state = State.Charging;
		}
	}
			
	void UpdateCharging() {
		if (Mathf.Abs(rigidbody2D.velocity.y) > velocityMargin) {
			_state = State.Neutral;
			return;
		}
		
		// With chargeTime 0.2 and a 0.02 fixed step, about ten steps of low vertical speed are
		// needed.
		_chargeTimer -= Time.fixedDeltaTime;
		if (_chargeTimer < 0) {
			_airTimer = airTime;
			_state = State.Airtime;
		}
	}
	
	void UpdateAirtime() {
		Time.timeScale = timescaleTarget;
		
		_airTimer -= Time.fixedDeltaTime;
		if (_airTimer < 0) {
			// Time.timeScale is global, so this resets time for every object.
			Time.timeScale = 1.0f;
			_state = State.Neutral;	
		}
	}
	
	void OnGUI() {
		// The leading newlines push the label below other top-left GUI text.
		GUILayout.Label("\n\n\n\n sqrMagnitude: " + rigidbody2D.velocity.sqrMagnitude.ToString("0.0"));	
	}
}

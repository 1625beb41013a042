/*
 * Runs a pickup through a state machine over its PickupModel with waiting, recycled, collecting
 * and attracted states. Touching the player's jelly starts collecting, a magnet trigger starts
 * attraction, and recycling switches to the recycled state. Update advances the machine every
 * frame.
 */
using UnityEngine;
using System;
using Prime31.StateKit;

public class Pickup : MonoBehaviour {
	private SKStateMachine<PickupModel> _machine;
	private PickupModel _pickupModel;
	private PickupType _latePickupType;
	
	public event Action<Pickup> onPickup = delegate {};
	
	void Start() {
		_pickupModel = GetComponent<PickupModel>();
		
		_machine = new SKStateMachine<PickupModel>(_pickupModel, new PickupWaitingState());
		_machine.addState(new PickupRecycledState());
		_machine.addState(new PickupCollectingState());
		_machine.addState(new PickupAttractedState());
		
		_pickupModel.recyclable.recycleEvent += OnRecycle;
		
		// Applies any type passed to Activate before the machine existed.
		_pickupModel.pickupType = _latePickupType;
	}
	
	void OnRecycle(Recyclable recyclable) {
		_machine.changeState<PickupRecycledState>();	
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if (!enabled) {
			return;
		}
		
		if (other.CompareTag("PlayerJelly")) {
            _machine.changeState<PickupCollectingState>();
        } else if (other.CompareTag("Magnet")) {
            _machine.changeState<PickupAttractedState>();
        }
	}
	
	void Update() {
		_machine.update(Time.deltaTime);
	}
	
	/// <summary>
	/// Activate can be called before Start has built the machine. In that case the type is stored
	/// and Start applies it.
	/// </summary>
	public void Activate(PickupType pickupType) {
		if (_machine != null) {
			_pickupModel.pickupType = pickupType;
			_machine.changeState<PickupWaitingState>();
		} else {
			_latePickupType = pickupType;
		}
	}
}

/*
 * Runs the player's eye states through a StateKit machine over PlayerEyesModel, starting hidden.
 * Enabling and disabling the component switch between jumping and hidden, SetEyeState picks one of
 * four visible states, and the blink and pupil calls pass straight to the model.
 */
using Prime31.StateKit;
using UnityEngine;

[RequireComponent(typeof(PlayerEyesModel))]
public class PlayerEyes : MonoBehaviour
{
	SKStateMachine<PlayerEyesModel>	_machine;
	PlayerEyesModel					_playerEyesModel;

	void Awake()
	{}

	void OnEnable()
	{
		// On the first enable the machine doesn't exist yet, because Start builds it later, so the
		// eyes begin hidden rather than jumping.
		if (_machine != null)
			_machine.changeState<PlayerEyesJumpingState>();
	}

	void OnDisable()
	{
		if (_machine != null)
			_machine.changeState<PlayerEyesHiddenState>();
	}

	public void Blink()
	{
		_playerEyesModel.Blink();
	}

	public void SetPupilDirection(Vector2 lookDirection)
	{
		_playerEyesModel.SetPupilDirection(lookDirection);
	}

	void Start()
	{
		_playerEyesModel = GetComponent<PlayerEyesModel>();
		_machine = new SKStateMachine<PlayerEyesModel>(_playerEyesModel, new PlayerEyesHiddenState());
		_machine.addState(new PlayerEyesJumpingState());
		_machine.addState(new PlayerEyesAimingInvalidState());
		_machine.addState(new PlayerEyesRestingState());
		_machine.addState(new PlayerEyesAimingState());
	}

	void Update()
	{
		_machine.update(Time.deltaTime);
	}

	public void SetEyeState(EyeState eyeState)
	{
		// Hidden is reached only through OnDisable; other enum values leave the state as it is.
		switch (eyeState)
		{
			case EyeState.Jumping:
				_machine.changeState<PlayerEyesJumpingState>();
				break;
			case EyeState.Resting:
				_machine.changeState<PlayerEyesRestingState>();
				break;
			case EyeState.Aiming:
				_machine.changeState<PlayerEyesAimingState>();
				break;
			case EyeState.AimingInvalid:
				_machine.changeState<PlayerEyesAimingInvalidState>();
				break;
		}
	}
}

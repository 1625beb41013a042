/// <summary>
/// Lists the player's eye states, with valid and invalid aiming as separate states.
/// </summary>
public enum EyeState
{
	Jumping,
	Resting,
	Aiming,
	AimingInvalid
}

/*
 * Holds the player's shared data and component references for use by the player states, and
 * applies launches and powerups. StartPowerup is the single entry point for powerups. A normal
 * pickup switches off whatever is running, while a super pickup also fires further pickup events
 * flagged as part of the super. Those events come back through Player into StartPowerup without
 * cancelling each other. The model also tracks the highest point reached in the session.
 */
using System.Collections.Generic;

using UnityEngine;

public class PlayerModel : MonoBehaviour
{
	public AudioClip acPlayerDies;

	[HideInInspector] public PlayerAnimation		playerAnimation;
	[HideInInspector] public PlayerEyes				playerEyes;
	[HideInInspector] public PlayerPhysics			playerPhysics;
	[HideInInspector] public PlayerJellyFollow		playerJellyFollow;
	[HideInInspector] public PlayerJellyPull		playerJellyPull;
	[HideInInspector] public PlayerJellySprite		playerJellySprite;
	[HideInInspector] public PlayerParticles		playerParticles;
	[HideInInspector] public PlayerStay				playerStay;
	[HideInInspector] public PlayerWallCollision	playerWallCollision;
	[HideInInspector] public PlayerWindForce		playerWindForce;
	[HideInInspector] public JellyStretch			jellyStretch;
	
	[HideInInspector] public Vector2	nextLaunchVector;
	[HideInInspector] public Vector2	animationStartPos;

	[HideInInspector] public PowerupShield		powerupShield;
	[HideInInspector] public PowerupMagnet		powerupMagnet;
	[HideInInspector] public PowerupJellyWall	powerupJellyWall;
	[HideInInspector] public PowerupSticky		powerupSticky;
	[HideInInspector] public PowerupSuper		powerupSuper;

	/// <summary>
	/// Set by every StartPowerup call and cleared only by DisablePowerups.
	/// </summary>
	bool _powerupActive;

	public float forceMultiplier = 600f;

	void Awake()
	{
		// Movement and visual parts sit on this object and powerups on its children. All are
		// looked up once here so the states can use the fields directly.
		playerAnimation = GetComponent<PlayerAnimation>();
		playerEyes = GetComponent<PlayerEyes>();
		playerJellyFollow = GetComponent<PlayerJellyFollow>();
		playerJellyPull = GetComponent<PlayerJellyPull>();
		playerJellySprite = GetComponent<PlayerJellySprite>();
		playerParticles = GetComponent<PlayerParticles>();
		playerPhysics = GetComponent<PlayerPhysics>();
		playerStay = GetComponent<PlayerStay>();
		playerWallCollision = GetComponent<PlayerWallCollision>();
		playerWindForce = GetComponent<PlayerWindForce>();
		jellyStretch = GetComponent<JellyStretch>();
		powerupShield = GetComponentInChildren<PowerupShield>();
		powerupMagnet = GetComponentInChildren<PowerupMagnet>();
		powerupJellyWall = GetComponentInChildren<PowerupJellyWall>();
		powerupSticky = GetComponentInChildren<PowerupSticky>();
		powerupSuper = GetComponentInChildren<PowerupSuper>();
	}

	void OnEnable()
	{}

	void OnDisable()
	{}

	public void UpdateMaxHeight()
	{
		// Keeps a running maximum, so calling this every frame only ever raises heightReached.
		if (transform.position.y > SessionData.inst.heightReached)
		{
			SessionData.inst.heightReached = transform.position.y;
		}
	}
	public void SetPosition(Vector2 position)
	{
		transform.position = position;
	}

	public void Launch()
	{
		// Velocity is the stored direction times forceMultiplier. Player's default launchVector
		// (0.1, 0.9) times 600 gives (60, 540).
		rigidbody2D.velocity = nextLaunchVector * forceMultiplier;
		EventManager.FirePlayerJump();
		playerWallCollision.enabled = true;
	}

	public void StartPowerup(Vector2 pos, UpgradeType powerupType, bool partOfSuper)
	{
		// disable other powerups not part of the super unless requested
		if (_powerupActive && !partOfSuper)
		{
			DisablePowerups();
		}

		// start a super powerup and fire off the 4 upgrades
		if (powerupType == UpgradeType.Super)
		{
			StartSuperPowerup(pos);
		}

		switch (powerupType)
		{
			case UpgradeType.Shield:
				powerupShield.StartPowerup(partOfSuper);
				break;
			case UpgradeType.Magnet:
				powerupMagnet.StartPowerup(partOfSuper);
				break;
			case UpgradeType.JellyWall:
				powerupJellyWall.StartPowerup(partOfSuper);
				break;
			case UpgradeType.Sticky:
				powerupSticky.StartPowerup(partOfSuper);
				break;
			case UpgradeType.Super:
				powerupSuper.StartPowerup(partOfSuper);
				break;
		}

		_powerupActive = true;
	}

	void StartSuperPowerup(Vector2 pos)
	{
		// level represents super cannister size - calculate amount of powerups
		int superLevel = UpgradeManager.inst.GetUpgradeLevel(UpgradeType.Super);

		// shuffle
		List<int> options = new List<int>();

		// exclude shield and super by starting at 1
		for (int i=1; i < 8; i += 2)
		{
			options.Add(i);
		}

		options.Shuffle();

		int amount = 4;

		// if it's a smaller size powerup change amount
		if (superLevel == 0)
		{
			amount = 2;
		}
		else if (superLevel == 1)
		{
			amount = 3;
		}

		// select and fire off a powerup corresponding to the enum index
		for (int i = 0; i < amount; i++)
		{
			UpgradeType type = (UpgradeType)(options[i]);

			// Each pickup is flagged partOfSuper, so when Player passes it back to StartPowerup it
			// skips the disable step.
			EventManager.FirePowerupPickup(pos, type, true);
		}

	}

	public void DisablePowerups()
	{
		// Clears the flag and turns off all five powerup components, including any started as part
		// of a super.
		_powerupActive = false;

		powerupShield.enabled = false;
		powerupMagnet.enabled = false;
		powerupJellyWall.enabled = false;
		powerupSticky.enabled = false;
		powerupSuper.enabled = false;
	}
}

/*
 * Main-menu state. It hides the start set, stops plant growth, swaps in the menu level data,
 * cleans up and sets up the game, and plays the intro tune. While it runs, it scrolls the camera
 * upward and builds zones ahead. End restores the game level data and the pusher cameras.
 */
using UnityEngine;
using Prime31.StateKit;

public class GLMainMenuState : SKState<GameLogicModel>
{
	SoundKit.SKSound _sksIntro;

	public GLMainMenuState()
	{}


	public override void begin()
	{
		_context.startSet.SetActive(false);

		_context.SetGrowPlantsEnabled( false );

		_context.zoneManager.levelData = _context.levelDataMenu;

		Time.timeScale = 1f;

		EventManager.FireGameCleanup();
		EventManager.FireGameSetup();

		_sksIntro = SoundKit.instance.playSound( Singleton<AudioManager>.inst.acIntroTune );

		Singleton<GameCameraModel>.inst.pushSideCamera.enabled = false;
		Singleton<GameCameraModel>.inst.pushUpCamera.enabled = false;
	}


	public override void reason()
	{}


	public override void update( float deltaTime )
	{
		// The target rises 0.5 units per second, and zones are built up to 16 units above the
		// camera.
		Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget.Translate( Vector3.up * Time.deltaTime * 0.5f );
		_context.zoneManager.OnBuildHeight( Singleton<GameCameraModel>.inst.transform.position.y + 16f );
	}


	public override void end()
	{
		// The intro tune fades out over one second.
		_sksIntro.fadeOutAndStop( 1f );

		Singleton<GameCameraModel>.inst.pushSideCamera.enabled = true;
		Singleton<GameCameraModel>.inst.pushUpCamera.enabled = true;
		Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget.position = Vector3.zero;
		_context.zoneManager.levelData = _context.levelDataGame;
	}
}

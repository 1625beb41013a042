/*
 * Runs a fast-start shortcut. While the player is inside the attract trigger, the player gets a
 * wind force along this object's right axis. Touching the animate trigger broadcasts the
 * start-shortcut event with the upgraded height. OnStartShortcut then chains tweens through
 * completion callbacks: the player is moved into the plant, the camera target rises with a fade,
 * jumps near the target height and settles on it. HeightAnimationCR then lets both plants catch
 * up, slides the player out and launches it, and hides the feature.
 */
using UnityEngine;
using System.Collections;

public class FastStart : MonoBehaviour 
{
	public Player player;
	public float force = 30f;
	public FastStartHide fastStartHide;

	public GrowBonesPlant plantLeft;
	public GrowBonesPlant plantRight;

	FastStartDestroy _fastStartDestroy;

	void Awake ()
	{
		// Each child named here must exist and carry a Trigger2DEvents component; otherwise
		// FindChild returns null and the subscription throws.
		transform.FindChild("AttractTrigger").GetComponent<Trigger2DEvents>().onTriggerEnter2D += OnAttractTriggerEnter2D;
		transform.FindChild("AttractTrigger").GetComponent<Trigger2DEvents>().onTriggerExit2D += OnAttractTriggerExit2D;

		transform.FindChild("AnimateTrigger").GetComponent<Trigger2DEvents>().onTriggerEnter2D += OnAnimateTriggerEnter2D;

		_fastStartDestroy = GetComponent<FastStartDestroy>();

		// The event is static, so OnDestroy must remove the handler or the event would keep
		// calling a destroyed instance.
		EventManager.onStartShortcut += OnStartShortcut;
	}

	void OnDestroy ()
	{
		EventManager.onStartShortcut -= OnStartShortcut;
	}

	void OnAnimateTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			EventManager.FireStartShortcut(Singleton<UpgradeManager>.inst.fastStartHeight);
		}
	}

	void OnAttractTriggerEnter2D (Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			// The force follows the object's own right axis, so rotating it redirects the pull.
			// For example, right = (1,0) with force 30 gives a wind of (30,0).
			Vector2 direction = transform.right.normalized;
			Singleton<PlayerWindForce>.inst.windForce = direction * force;
		}
	}

	void OnAttractTriggerExit2D (Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			// Leaving the trigger cancels the pull. OnStartShortcut also clears it, in case the
			// player never exits.
			Singleton<PlayerWindForce>.inst.windForce = Vector2.zero;
		}
	}

	void OnStartShortcut (int height)
	{
		Singleton<PlayerWindForce>.inst.windForce = Vector2.zero;
		// This disables the collider on this object itself, not on the child triggers.
		collider2D.enabled = false;

		float travelDuration = 1f;

		Singleton<GameCameraModel>.inst.pushSideCamera.enabled = false;

		// The follow target is snapped to x = 0 so the later vertical camera tweens, which also
		// use x = 0, run in a straight line.
		Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget.SetX(0);

		player.StartPlayerNoCollision();

		// Move player to edge of plant center
		Vector3 destination = transform.position + new Vector3(0.4f, 0.3f, 0f);
		// Each step starts only in the previous tween's completion handler. This makes the steps
		// strictly sequential, and the shared destination variable is overwritten at each stage.
		AnimatePlayerTo(0.2f, destination, GoEaseType.Linear, (tweenA) => {
			SoundKit.instance.playSound(Singleton<AudioManager>.inst.acUseShortcut);
			// The 5-unit offset is taken from where the player actually ended the first tween, not
			// from the planned destination.
			destination = player.transform.position + new Vector3(5f, 0f, 0f);
			AnimatePlayerTo(0.5f, destination, GoEaseType.Linear, (tweenB) => {
				Transform followTarget = Singleton<GameCameraModel>.inst.smoothFollowCamera.followTarget;
				float zPos = followTarget.position.z;

				// The camera target rises to y = 25 over travelDuration (1 s) while the screen
				// fades in, which hides the jump that follows.
				destination = new Vector3(0f, 25f, zPos);
				Singleton<ScreenManager>.inst.screenFade.FadeIn();
				Go.to(followTarget, travelDuration,
				      new GoTweenConfig()
				      .position(destination, false)
				      .setEaseType(GoEaseType.QuadIn)
				      .onComplete((tweenC) => {
					// The camera lands 20 units below the goal and then eases up. For height 200,
					// it jumps to y = 180 and tweens to y = 200 with QuadOut after the fade-out.
					destination = new Vector3(0f, height - 20f, zPos);
					Singleton<GameCameraModel>.inst.smoothFollowCamera.JumpToPosition(destination, () => {
						Singleton<ScreenManager>.inst.screenFade.FadeOut();
						destination = new Vector3(0f, height, zPos);
						Go.to(followTarget, travelDuration,
						      new GoTweenConfig()
						      .position(destination, false)
						      .setEaseType(GoEaseType.QuadOut)
						      .onComplete((tween) => {
							StartCoroutine("HeightAnimationCR", height);
						}));
					});
				}));
			});
		});
	}

	IEnumerator HeightAnimationCR (int height)
	{
		// Both plants are told the new height first, and the 0.2 s wait gives them time before the
		// player reappears.
		plantLeft.CatchUpShortcut(height);
		plantRight.CatchUpShortcut(height);
		yield return new WaitForSeconds(0.2f);

		SoundKit.instance.playSound(Singleton<AudioManager>.inst.acUseShortcut);

		// The player is placed 5 units right, 0.2 above the height. It then slides to x = 1 in 0.2
		// s, and only after that slide is side pushing re-enabled and the player launched left.
		player.transform.position = new Vector3(5f, height + 0.2f, 0f);

		Vector3 destination = new Vector3(1f, height + 0.2f, 0f);
		AnimatePlayerTo(0.2f, destination, GoEaseType.Linear, (tweenC) => {
			Singleton<GameCameraModel>.inst.pushSideCamera.enabled = true;
			player.ExplicitLaunch(new Vector2(-1f, 0f));
		});

		// This runs without waiting for the slide tween, so the component is already disabled
		// while the player is still moving.
		_fastStartDestroy.enabled = false;

		yield return new WaitForSeconds(0.8f);
		// Hiding comes 0.8 s after the slide starts, so it follows the 0.2 s slide and launch.
		fastStartHide.Hide();
	}

	void AnimatePlayerTo (float duration, Vector3 destination, GoEaseType easeType, System.Action<AbstractGoTween> onComplete = null)
	{
		// The tween drives localPosition to an absolute end value (isRelative is false). An
		// onComplete callback is attached only when one is supplied.
		var tween = player.transform.localPositionTo(duration, destination, false);
		tween.easeType = easeType;
		if (onComplete != null) tween.setOnCompleteHandler(onComplete);
	}
}

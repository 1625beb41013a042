/*
 * Checks three small scene scripts by adding them to bare objects and stepping the engine loop a
 * frame at a time. The constructor resets the world before each test, so no objects carry over.
 */
using UnityEngine;
using Xunit;

// The 002_Scripts part (J42-J44), run by the engine loop as Unity runs a scene's scripts.
public class Scripts002Tests
{
	public Scripts002Tests()
	{
		World.Fresh();
	}

	[Fact]
	public void Gp1ControlJumpsByKeysAndSticksOnCollision()
	{
		// After the first frame the script has set world gravity to (0, -9, 0). The right and left
		// keys each set a jump of 4 sideways and 5 up.
		var go = new GameObject("gp1", typeof(Rigidbody), typeof(gp1_control));
		var rb = go.GetComponent<Rigidbody>();
		EngineLoop.RunFrame();
		Assert.Equal(new Vector3(0, -9, 0), Physics.gravity);

		Input.PressKey("right");
		EngineLoop.RunFrame();
		Assert.Equal(new Vector3(4, 5, 0), rb.velocity);
		Input.PressKey("left");
		EngineLoop.RunFrame();
		Assert.Equal(new Vector3(-4, 5, 0), rb.velocity);

		// A collision enter attaches and stops the body within three frames; the exit releases it
		// to fall under gravity.
		go.SendMessage("OnCollisionEnter", new Collision());
		EngineLoop.RunFrames(3);
		Assert.True(go.GetComponent<gp1_control>().attach);
		Assert.Equal(Vector3.zero, rb.velocity);

		go.SendMessage("OnCollisionExit", new Collision());
		EngineLoop.RunFrames(3);
		Assert.True(rb.velocity.y < 0f);
	}

	[Fact]
	public void OffsetspeedAnimationSetsThePumpClipTimeAndSpeed()
	{
		var go = new GameObject("pump");
		go.AddComponent<Animation>().AddClip(new AnimationClip { name = "HooverPumpAnim" }, "HooverPumpAnim");
		var script = go.AddComponent<OffsetspeedAnimation>();
		// The offset and speed set before the first frame become the HooverPumpAnim state's time
		// and speed.
		script.offsetAnim = 0.4f;
		script.speedAnim = 1.5f;
		EngineLoop.RunFrame();
		Assert.Equal(0.4f, go.animation["HooverPumpAnim"].time);
		Assert.Equal(1.5f, go.animation["HooverPumpAnim"].speed);
	}

	[Fact]
	public void FxDistanceSetsLifetimeAndReversedTurbulencePosition()
	{
		var turbulence = new GameObject("turbulence", typeof(ParticleSystem));
		var go = new GameObject("fx");
		var fx = go.AddComponent<fx_distance>();
		fx.fxTurbulenceGameObject = turbulence;
		fx.fxDistance = 5.4f;
		fx.reverseFX = true;
		// With distance 5.4: 5.4 / 2.7 = 2 and 6 / 2 = 3, so the lifetime is 1.8. Reversed, the x
		// position is 5.4 / (2 / (5.4 / 2.8)) ≈ 5.21.
		EngineLoop.RunFrame();
		Assert.Equal(5.4f / (6 / (5.4f / 2.7f)), turbulence.particleSystem.startLifetime, 4);
		Assert.Equal(5.4f / (2 / (5.4f / 2.8f)), turbulence.transform.localPosition.x, 4);

		var unreversed = new GameObject("turbulence2", typeof(ParticleSystem));
		var fx2 = new GameObject("fx2").AddComponent<fx_distance>();
		fx2.fxTurbulenceGameObject = unreversed;
		// Left at its default distance of 3, the lifetime is 3 / 5.4 ≈ 0.56, and without reversing
		// the turbulence stays at x 0.
		EngineLoop.RunFrame();
		Assert.Equal(3f / (6 / (3f / 2.7f)), unreversed.particleSystem.startLifetime, 4);
		Assert.Equal(0f, unreversed.transform.localPosition.x);
	}
}

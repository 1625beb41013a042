using UnityEngine;

// The small components the scene held: the settings screen's version line at the bottom edge of the UI
// camera's view, and the cave's backdrop layers that follow the game camera by their parallax factor.
public static partial class Scene
{
	public static UIVersionLabel versionLabel;
	public static Parallax[] backdrop;

	static partial void Small()
	{
		var version = Label(screens[ScreenType.Settings].transform, "LblVersion");
		version.gameObject.AddComponent<PositionOnStart>().verticalScreenPosition = PositionOnStart.VerticalScreenPosition.Bottom;
		versionLabel = version.gameObject.AddComponent<UIVersionLabel>();

		var root = Obj("Backdrop").transform;
		string[] layers = { "BgFar", "BgMid", "BgNear" };
		float[] factors = { 0.9f, 0.6f, 0.3f };
		backdrop = new Parallax[layers.Length];
		for (int i = 0; i < layers.Length; i++)
		{
			var layer = Obj(layers[i], root);
			layer.transform.position = new Vector3(0, 0, 10 - 3 * i);
			layer.AddComponent<SpriteRenderer>().sprite = Sprite(layers[i], 256, 512);
			backdrop[i] = layer.AddComponent<Parallax>();
			backdrop[i].parallaxFactor = factors[i];
		}
	}
}

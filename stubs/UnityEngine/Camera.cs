// Stand-in for UnityEngine.Camera: an orthographic camera whose view is orthographicSize high and
// Screen.width/Screen.height wide; converts between screen, viewport and world points; Camera.main is the
// first enabled camera tagged "MainCamera". Nothing is rendered.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Unlike Unity, false does not switch to a perspective projection here: every conversion
		/// below stays orthographic.
		/// </summary>
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;

		public static Camera main
		{
			get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}

		public float aspect
		{
			get { return pixelWidth / (float)pixelHeight; }
		}

		public int pixelWidth
		{
			// Always the full screen width; Unity scales it by the viewport rect.
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		public Vector3 ViewportToWorldPoint(Vector3 viewport)
		{
			var local = new Vector3((viewport.x - 0.5f) * 2f * orthographicSize * aspect, (viewport.y - 0.5f) * 2f * orthographicSize, viewport.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 world)
		{
			var local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 viewport)
		{
			return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 screen)
		{
			return new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, screen.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(screen));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(world));
		}

		public Ray ScreenPointToRay(Vector3 screen)
		{
			screen.z = nearClipPlane;
			return new Ray(ScreenToWorldPoint(screen), transform.forward);
		}
	}
}

// Stand-in for NGUI's NGUITools helpers that the game calls.
using UnityEngine;

public static class NGUITools
{
	// A camera that draws the given layer, or null. A camera carrying a UICamera wins over one that does not,
	// so a game camera left drawing every layer does not shadow the UI camera.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Camera found = null;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
		{
			if (!cam.enabled || (cam.cullingMask & mask) == 0)
				continue;
			if (cam.GetComponent<UICamera>() != null)
				return cam;
			if (found == null)
				found = cam;
		}
		return found;
	}
}

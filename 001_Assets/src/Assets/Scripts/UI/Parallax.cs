/*
 * After each camera update, places this object at the camera's x and y scaled by parallaxFactor,
 * so a factor of 0.5 at camera y 10 gives y 5.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
    public float parallaxFactor = 1f;

	/// <summary>
	/// Each instance registers with the next slot from Awake, starting at 5, and the counter is
	/// shared by all instances.
	/// </summary>
	private static int lateUpdateIndex = 5;

	void Awake()
	{
		LateUpdateManager.inst.RegisterHandler(lateUpdateIndex, OnLateUpdate);
		lateUpdateIndex++;
	}
	
	void OnLateUpdate()
	{
		if (enabled == false) return;

		transform.SetY(GameCameraModel.inst.transform.position.y * parallaxFactor);
		transform.SetX(GameCameraModel.inst.transform.position.x * parallaxFactor);
    }
}

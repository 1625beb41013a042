/*
 * A nest that, once the camera's top edge plus startOffset rises above it, spawns one spiker
 * nudged along its right axis. The spiker is turned 90 degrees clockwise with random jitter.
 */
using UnityEngine;

public class SpikerNest : MonoBehaviour 
{
	
	public float interval = 2.0f;
	public float startOffset = 1.0f;
	public float angleRange = 5.0f;

	void Awake()
	{

	}

	void Start () 
	{
	}


	void OnEnable()
	{
		EventManager.onCameraMove += OnCameraMove;
	}

	void OnDisable()
	{
		EventManager.onCameraMove -= OnCameraMove;
	}

	void OnCameraMove(Frustum2D frustum)
	{
		if(enabled && gameObject.activeSelf)
		{

			// Spawn if close
			if(transform.position.y < frustum.yMax + startOffset)
			{
				// Unsubscribing first makes each enable spawn at most one spiker.
				EventManager.onCameraMove -= OnCameraMove;
				Singleton<SpikerManager>.inst.Spawn(transform.position + transform.right * 0.3f, Quaternion.Euler(0,0, transform.rotation.eulerAngles.z - 90 + UnityEngine.Random.Range(-angleRange, angleRange)));
			}
		}
	}
}

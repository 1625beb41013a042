/*
 * Hide slides the object to x = 10 over 0.7 s, and re-enabling restores the x recorded in Awake.
 */
using UnityEngine;

public class FastStartHide : MonoBehaviour 
{
	float _originalX;

	void Awake ()
	{
		_originalX = transform.position.x;
	}

	void OnEnable ()
	{
		transform.SetX(_originalX);
	}

	void OnDisable ()
	{

	}

	public void Hide ()
	{
		transform.positionTo(0.7f, new Vector3(10f, transform.position.y, 0f), false);
	}
}

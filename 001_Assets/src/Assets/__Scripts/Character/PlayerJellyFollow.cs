/*
 * Keeps the sibling PlayerJellySprite at this object's position each frame, in LateUpdate after
 * all Update calls.
 */
using Prime31.StateKit;
using UnityEngine;


public class PlayerJellyFollow : MonoBehaviour
{
	PlayerJellySprite _playerJellySprite;


	void Awake()
	{
		_playerJellySprite = GetComponent<PlayerJellySprite>();
	}


	void OnEnable()
	{}


	void OnDisable()
	{}


	void LateUpdate()
	{
		_playerJellySprite.UpdatePosition( transform.position );
	}
}

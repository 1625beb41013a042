/*
 * Sizes a wind particle effect to a distance. Setting distance recomputes the start lifetime and,
 * for reversed wind, the local x offset.
 */
using UnityEngine;

public class WindDistance : MonoBehaviour 
{
	public bool isReverse;

	float _distance;
	ParticleSystem _fx;

	public float distance
	{
		get{ return _distance;}
		set
		{
			_distance = value;
			UpdateDistance();
		}
	}

	void Awake()
	{
		_fx = GetComponent<ParticleSystem>();
	}

	void UpdateDistance()
	{
		// This reduces to distance squared over 16.2, so 2.7 gives 0.45s.
		_fx.startLifetime = _distance / ( (6.0f /  (_distance / 2.7f)));

		if(isReverse)
		{
			_fx.transform.SetLocalX(_distance / ( (2.0f /  (_distance / 2.8f))));
		}
	}


}

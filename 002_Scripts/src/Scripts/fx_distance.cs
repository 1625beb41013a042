/*
 * Sizes a particle effect to a distance once at start by setting its lifetime and, if reversed,
 * its local x position.
 */
using UnityEngine;

[System.Serializable]
public partial class fx_distance : MonoBehaviour {
	public float fxDistance;
	public GameObject fxTurbulenceGameObject;
	public bool reverseFX;
	public fx_distance() => fxDistance = 3;
		
	public void Start()
	{
		// Reduces to fxDistance squared over 16.2, so the default 3 gives about 0.56 seconds.
		fxTurbulenceGameObject.particleSystem.startLifetime = fxDistance / (6 / (fxDistance / 2.7f)); 
		
		if(reverseFX){
			// Reduces to fxDistance squared over 5.6; 3 gives about 1.61.
			float turbulenceXPosition = fxDistance / (2 / (fxDistance / 2.8f));
			Vector3 v = fxTurbulenceGameObject.transform.localPosition;
			v.x  = turbulenceXPosition;
			fxTurbulenceGameObject.transform.localPosition = v;
		}
		
	}
	
	 public void Main () {
	 
	}
}

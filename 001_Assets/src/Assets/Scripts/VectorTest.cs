using UnityEngine;

public class VectorTest : MonoBehaviour {

	public float magnitudeVector = 2;
	public float angleVector;
	public float angleNormal;

	// Update is called once per frame
	void Update () {
	}
}

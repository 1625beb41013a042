/*
 * Spawns copies of a prefab every interval seconds, max times, or without end when max is -1. Each
 * copy goes at this object's position or at a random viewport x or y on the main camera.
 */
using UnityEngine;
using System.Collections;

public class SpawnRandom : MonoBehaviour {
	
	public GameObject prefab;
	public bool randomScreenX;
	public bool randomScreenY;
	public float interval = 1;
	public int max = -1;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("SpawnCR");
	}
	
	IEnumerator SpawnCR()
	{
		int i = 0;
		// Waits before each spawn, so the first one appears after one interval.
		while(max == -1 || i < max) {
			i++;
			yield return new WaitForSeconds(interval);
			Spawn ();
		}
	}
	
	void Spawn() {
		float x = transform.position.x;
		float y = transform.position.y;
		if(randomScreenX)
			x = Camera.main.ViewportToWorldPoint(new Vector3(Random.Range(0f, 1f), 0, 0)).x;
		if(randomScreenY)
			y = Camera.main.ViewportToWorldPoint(new Vector3(0, Random.Range(0f, 1f), 0)).y;
		Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
	}
}

using UnityEngine;
using System.Collections;

public class TestCoroutine : MonoBehaviour {

	int calls;
	public bool stop = true;
	// Use this for initialization
	void Start () {
		calls = 0;
		StartCoroutine("TheCoroutine");
		if(stop) StopCoroutine("TheCoroutine");
		StartCoroutine("TheCoroutine");
	}


	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator TheCoroutine()
	{
		yield return new WaitForSeconds(1f);
		calls++;
		Debug.Log("TheCoroutine: " + calls);
	}
}

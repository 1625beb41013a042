/*
 * Clones the first child dot `amount` times at startup, each `spacing` further along local x, with
 * y and z zeroed.
 */
using UnityEngine;

public class DottedLine : MonoBehaviour 
{
	public int amount;
	public float spacing;

	void Awake()
	{
		Transform dot = transform.GetChild(0);

		float x = dot.localPosition.x;
		
		for(int i=0; i< amount; i++)
		{
			x += spacing;
			Transform newDot = (Transform)Instantiate(dot);
			newDot.parent = transform;
			newDot.localPosition = new Vector3(x, 0, 0);
		}
	}
}

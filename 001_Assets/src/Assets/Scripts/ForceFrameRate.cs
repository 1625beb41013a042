/*
 * Exposes an inspector-editable target frame rate, defaulting to 60.
 */
using UnityEngine;

public class ForceFrameRate : MonoBehaviour 
{
	public int targetFrameRate = 60;
}

/*
 * Contract that Flash uses to switch a component between white and normal looks.
 */
using UnityEngine;

public abstract class AbstractFlashable : MonoBehaviour 
{
	public abstract void SetWhite ();
	public abstract void SetRegular ();
}

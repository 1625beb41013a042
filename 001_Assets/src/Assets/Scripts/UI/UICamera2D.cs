/*
 * A singleton component that requires a Frustum2D on the same object, caches it in frustum and
 * updates it once in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Frustum2D))]
public class UICamera2D : Singleton<UICamera2D>
{
	[HideInInspector]
	public Frustum2D frustum;
	
	protected UICamera2D () {}
	
	void Awake ()
	{
		frustum = GetComponent<Frustum2D>();
		frustum.UpdateFrustum2D();
	}
}

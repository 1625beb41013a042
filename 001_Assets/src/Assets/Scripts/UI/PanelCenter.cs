/*
 * Keeps this object's local x at half the info panel's width and its y at 0 whenever the panel
 * reports a size change. It listens only while this object is enabled.
 */
using UnityEngine;

public class PanelCenter : MonoBehaviour
{
	public InfoPanel infoPanel;
	
	void OnEnable()
	{
		infoPanel.onSizeUpdate += OnSizeUpdate;
	}
	
	void OnDisable()
	{
		infoPanel.onSizeUpdate -= OnSizeUpdate;
	}
	
	private void OnSizeUpdate()
	{
		transform.localPosition = new Vector3(infoPanel.size.x/2, 0, transform.localPosition.z);
	}
}

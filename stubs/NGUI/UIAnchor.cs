// Stand-in for NGUI's UIAnchor: screen-side layout is not reproduced (there is no screen); the component keeps
// its runOnlyOnce switch and, like NGUI's, switches itself off after its first update when that is set.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public bool runOnlyOnce = true;

	protected virtual void Update()
	{
		if (runOnlyOnce)
			enabled = false;
	}
}

// Stand-in for NGUI's UIButton: when the UI camera's OnClick message reaches an enabled button, it runs its
// onClick delegates, with UIButton.current set to itself while they run.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIWidgetContainer
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();

	protected virtual void OnClick()
	{
		if (current != null || !enabled)
			return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}

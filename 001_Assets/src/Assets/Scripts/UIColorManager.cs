/*
 * Builds a UIColor-to-Color lookup from inspector entries in Awake; a duplicate uiColor makes
 * Dictionary.Add throw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class UIColorEntry {
	public UIColor uiColor;
	public Color color;
}

public class UIColorManager : Singleton<UIColorManager> {
	public UIColorEntry[] colorEntries;

	Dictionary<UIColor, Color> _colorDict;

	#region singleton
	protected UIColorManager () {}
	#endregion

    void Awake()
    {
		_colorDict = new Dictionary<UIColor, Color>();
		foreach(UIColorEntry entry in colorEntries) {
			_colorDict.Add(entry.uiColor, entry.color);
		}
    }

	public Color GetColor(UIColor uiColor)
	{
		// Before Awake fills the map this returns white, and a color with no entry throws
		// KeyNotFoundException.
		if(_colorDict == null) return Color.white;
		return _colorDict[uiColor];
	}
}

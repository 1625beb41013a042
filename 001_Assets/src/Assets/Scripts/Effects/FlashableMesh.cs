/*
 * Swaps its renderers between their starting materials and white versions taken from
 * MaterialManager. When none are assigned, it falls back to the renderers on this GameObject.
 * Start builds both arrays, so SetWhite or SetRegular called before Start do nothing.
 */
using UnityEngine;

public class FlashableMesh : AbstractFlashable 
{
	public Renderer[] renderers;

	Material[] _materialBase;
	Material[] _materialWhite;

	int _max;

	void Start ()
	{
		_max = renderers.Length;

		if (_max == 0)
		{
			renderers = GetComponents<Renderer>();
			_max = renderers.Length;
		}

		_materialBase = new Material[_max];
		_materialWhite = new Material[_max];

		for (int i = 0; i < _max; i++)
		{
			// Reading .material gives each renderer its own instance, and that instance is what
			// SetRegular restores.
			_materialBase[i] = renderers[i].material;
			_materialWhite[i] = Singleton<MaterialManager>.inst.GetWhiteVersion(_materialBase[i]);
		}
	}

	public override void SetWhite()
	{
		for (int i = 0; i < _max; i++)
		{
			renderers[i].sharedMaterial = _materialWhite[i];
		}
	}

	public override void SetRegular()
	{
		for (int i = 0; i < _max; i++)
		{
			renderers[i].sharedMaterial = _materialBase[i];
		}
	}
}

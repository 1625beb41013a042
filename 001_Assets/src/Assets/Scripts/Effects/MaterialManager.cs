using UnityEngine;
using System.Collections.Generic;

public class MaterialManager : Singleton<MaterialManager>
{
	public Material spritesDefault;
	public Material spritesSolidColor;
	public Material spritesOpaque;

	Dictionary<Material, Material> _whiteVersions = new Dictionary<Material, Material>();

	protected MaterialManager()
	{}

	// a copy drawn in white with the solid colour shader, made once per material
	public Material GetWhiteVersion(Material material)
	{
		Material white;
		if (!_whiteVersions.TryGetValue(material, out white))
		{
			white = new Material(material);
			white.shader = spritesSolidColor.shader;
			white.color = Color.white;
			_whiteVersions.Add(material, white);
		}
		return white;
	}
}

using UnityEngine;

public class FlashableSprite : AbstractFlashable 
{
	public SpriteRenderer[] renderers;

	void Start ()
	{
		if (renderers.Length == 0)
		{
			renderers = GetComponents<SpriteRenderer>();
		}
	}

	public override void SetWhite()
	{
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sharedMaterial = Singleton<MaterialManager>.inst.spritesSolidColor;
		}
	}

	public override void SetRegular()
	{
		// check manager instance to handle Play mode -> Edit mode transition where material references get destroid
		if (Singleton<MaterialManager>.inst != null)
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				renderers[i].sharedMaterial = Singleton<MaterialManager>.inst.spritesDefault;
			}
		}
	}
}

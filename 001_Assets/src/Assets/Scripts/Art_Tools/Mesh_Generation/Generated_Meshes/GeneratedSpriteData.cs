/*
 * Copies a SpriteRenderer's texture, sorting layer and order, tint and shader name into an asset
 * that generated meshes can reuse.
 */
using UnityEngine;

[System.Serializable]
public class GeneratedSpriteData : ScriptableObject {
  public string sortingLayerName = "Default";
  public int sortingOrder = 0;
  public Texture2D texture;
  public Color tint = Color.white;
  public string shaderPath = "Sprites/Default";
  public bool isDynamic = false;

  public void CloneFromSprite(SpriteRenderer spriteRenderer) {
    // The renderer needs a sprite and a shared material, or these reads throw.
    texture = spriteRenderer.sprite.texture;
    sortingOrder = spriteRenderer.sortingOrder;
    sortingLayerName = spriteRenderer.sortingLayerName;
    tint = spriteRenderer.color;
    shaderPath = spriteRenderer.sharedMaterial.shader.name;
  }
}

/*
 * Captures the sprite bounds, texture rect, texture size and local scale that a grid mesh needs
 * from a SpriteRenderer. The scale is split into flip flags and positive magnitudes. Call
 * CloneFromSprite before reading spriteWidth or spriteHeight.
 */
using UnityEngine;

public class GridSpriteInput {
  public Bounds spriteBounds;
  public Rect spriteRect;
  public float textureWidth;
  public float textureHeight;
  public Vector2 spriteScale;
  public bool flipX;
  public bool flipY;

  public void CloneFromSprite(SpriteRenderer spriteRenderer) {
    var scaleX = spriteRenderer.transform.localScale.x;
    var scaleY = spriteRenderer.transform.localScale.y;
    // Mathf.Sign returns 1 for zero, so a zero scale counts as unflipped.
    flipX = Mathf.Sign(scaleX) < 0;
    flipY = Mathf.Sign(scaleY) < 0;
    spriteScale = new Vector2(Mathf.Abs(scaleX), Mathf.Abs(scaleY));

    spriteBounds = spriteRenderer.sprite.bounds;
    spriteRect = spriteRenderer.sprite.textureRect;
    textureWidth = spriteRenderer.sprite.texture.width;
    textureHeight = spriteRenderer.sprite.texture.height;
  }

  /// <summary>
  /// Bounds 2 wide at scale -1.5 give a width of 3.
  /// </summary>
  public float spriteWidth { get { return spriteBounds.size.x * spriteScale.x; } }
  public float spriteHeight { get { return spriteBounds.size.y * spriteScale.y; } }
}

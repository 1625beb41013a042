/*
 * On Awake, sets the sibling LineComponent's isDynamic, initialises it from the chosen renderer,
 * then optionally destroys that renderer.
 */
using UnityEngine;

[RequireComponent(typeof(LineComponent))]
public class LineComponentSetup : MonoBehaviour {
  public bool destroySprite;
  public bool isDynamic;
  public SpriteRenderer spriteRenderer;
  private LineComponent _lineComponent;

  void Awake() {
    _lineComponent = GetComponent<LineComponent>();
    _lineComponent.isDynamic = isDynamic;
    _lineComponent.Init(spriteRenderer);
    if (destroySprite) Destroy(spriteRenderer);
  }
}

/*
 * Test harness that swaps a SpriteRenderer for a generated grid mesh. Start copies the renderer's
 * settings into new GeneratedSpriteData and builds a widthSegments by heightSegments grid from the
 * same sprite. It then hands that mesh to the GeneratedSprite and removes the original renderer.
 */
using UnityEngine;

[RequireComponent(typeof(GeneratedSprite))]
public class GridSpriteTester : MonoBehaviour
{
    public int widthSegments = 1;
    public int heightSegments = 1;
    public SpriteRenderer spriteRenderer;

    GeneratedSprite _generatedSprite;

    void Awake()
    {
        _generatedSprite = GetComponent<GeneratedSprite>();
    }

    void Start()
    {
        GeneratedSpriteData gameSpriteData = ScriptableObject.CreateInstance<GeneratedSpriteData>();
        gameSpriteData.CloneFromSprite(this.spriteRenderer);
        _generatedSprite.data = gameSpriteData;
        _generatedSprite.ApplyDataChanges();

        SpriteMeshData spriteMeshData = new SpriteMeshData();
        GridSpriteInput gridSpriteInput = new GridSpriteInput();
        gridSpriteInput.CloneFromSprite(this.spriteRenderer);
        GridMesh.GenerateUsingSprite(spriteMeshData, widthSegments, heightSegments, gridSpriteInput, true);
        _generatedSprite.Generate(spriteMeshData, true);

        // Runs last, since both CloneFromSprite calls above read from this renderer.
        Destroy(spriteRenderer);
    }
}

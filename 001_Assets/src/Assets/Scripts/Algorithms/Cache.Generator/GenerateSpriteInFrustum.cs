/*
 * Delays generating a sprite mesh until the camera's view gets near it. The component disables
 * itself in Awake, so other code must enable it. Once enabled, it checks the current frustum at
 * once and again on each camera move. After one generation it disables itself, which also
 * unsubscribes it from camera moves.
 */
using UnityEngine;

public class GenerateSpriteInFrustum : MonoBehaviour
{
    public SpriteMeshData spriteMeshData;
    public GeneratedSprite generatedSprite;
    public float offset = 5;

    void Awake()
    {
        this.enabled = false;
    }

    void OnEnable()
    {
        EventManager.onCameraMove += OnCameraMove;

        CheckForGeneration(Singleton<GameCameraModel>.inst.frustum);
    }

    void OnDisable()
    {
        EventManager.onCameraMove -= OnCameraMove;
    }

    void OnCameraMove(Frustum2D frustum)
    {
        if (this.enabled)
        {
            CheckForGeneration(frustum);
        }
    }

    void CheckForGeneration(Frustum2D frustum)
    {
        float yMax = frustum.yMax + offset;
        if (this.spriteMeshData != null)
        {
            if (this.spriteMeshData.vertices[0].y < yMax)
            {
                this.generatedSprite.Generate(this.spriteMeshData, false);
                this.enabled = false;
            }
        }
    }
}

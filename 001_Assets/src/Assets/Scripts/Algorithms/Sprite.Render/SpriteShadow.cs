/*
 * Draws a tinted, offset copy of a GeneratedSprite's mesh as a shadow. Each time the sprite raises
 * onMeshGenerated, this object shares its mesh, adding a MeshFilter and MeshRenderer if missing.
 * It draws one sorting order behind the sprite, and the subscription is held only while this
 * component is enabled.
 */
using UnityEngine;

public class SpriteShadow : MonoBehaviour
{
    #region MONOBEHAVIOUR

    void OnEnable()
    {
        generatedSprite.onMeshGenerated += OnMeshGenerated;
    }

    void OnDisable()
    {
        generatedSprite.onMeshGenerated -= OnMeshGenerated;
    }

    #region ADDITIONAL

    void OnMeshGenerated()
    {
        MeshFilter mf = this.gameObject.GetComponent<MeshFilter>();
        if (mf == null) mf = this.gameObject.AddComponent<MeshFilter>();
        MeshRenderer mr = this.gameObject.GetComponent<MeshRenderer>();
        if (mr == null) mr = this.gameObject.AddComponent<MeshRenderer>();
        MeshRenderer parentRenderer = generatedSprite.GetComponent<MeshRenderer>();

        mf.mesh = generatedSprite.GetComponent<MeshFilter>().mesh;
        mr.sortingLayerName = parentRenderer.sortingLayerName;
        mr.sortingOrder = parentRenderer.sortingOrder - 1;
        mr.material = parentRenderer.material;
        // Reading mr.material yields this renderer's own material instance, so the tint does not
        // change the sprite's colour.
        mr.material.color = color;
        // The offset is applied once per mesh generation; later moves of the sprite are not
        // followed until the next generation.
        this.transform.position = generatedSprite.transform.position + (Vector3)offset;
    }

    #endregion ADDITIONAL

    #endregion MONOBEHAVIOUR

    public GeneratedSprite generatedSprite;
    public Color color;

    public Vector2 offset = Vector2.one;
}

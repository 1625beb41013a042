/*
 * Turns a WallData and the previous wall's continuation input into a generated sprite mesh and
 * exposes the resulting edge points for sampling. Awake adds a GeneratedSprite and allocates
 * reusable mesh and output buffers, so Generate works only after Awake, and every Generate clears
 * and refills them. Generate returns the same WallGeneratorInput instance on every call, ready to
 * be chained into the next wall.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Recyclable))]
public class Wall : MonoBehaviour
{
    /// <summary>
    /// Null only before Awake; afterwards it is the same list, refilled by each Generate.
    /// </summary>
    public List<Vector2> edgePoints => this._wallMeshData == null ? null : this._wallMeshData.wallEdgeData.edgePoints;

    public float top => renderer.bounds.max.y;

    public float bottom => renderer.bounds.min.y;

    void OnEnable()
    {
        this.UpdateEnabled();
    }

    void OnDisable()
    {
        this.UpdateEnabled();
    }

    void UpdateEnabled()
    {
        this._generatedSprite.enabled = this.enabled;
    }

    void Awake()
    {
        this._generatedSprite = gameObject.AddComponent<GeneratedSprite>();
        this._recyclable = this.GetComponent<Recyclable>();
        this._inputForNext = new WallGeneratorInput();
        this._wallMeshData = new WallMeshData();
    }

    public WallGeneratorInput Generate(WallGeneratorInput input, WallData wallData)
    {
        // data
        if (this._generatedSprite.data != wallData.generatedSpriteData)
        {
            // Sprite settings are reapplied only when a different data asset arrives, so repeated
            // generation with one asset skips this work.
            this._generatedSprite.data = wallData.generatedSpriteData;
            this._generatedSprite.ApplyDataChanges();
        }
        this._wallMeshData.Clear();
        this._inputForNext.Clear();
        // generate mesh data
        GridMesh.GenerateForWall(this._wallMeshData, wallData, input, this._inputForNext);
        this._generatedSprite.Generate(this._wallMeshData.spriteMeshData, true);
        return this._inputForNext;
    }

    public void Cleanup()
    {
        this._recyclable.Recycle();
    }

    public bool SampleX(float yVal, out float xVal)
    {
        return LineMath.SampleXOnLine(this.edgePoints, yVal, out xVal);
    }

    private WallMeshData _wallMeshData;
    private GeneratedSprite _generatedSprite;
    private Recyclable _recyclable;
    private WallGeneratorInput _inputForNext;
}

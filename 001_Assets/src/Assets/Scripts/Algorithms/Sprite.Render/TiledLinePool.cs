/*
 * Builds three SpriteLine pools for the left, center and right pieces of a tiled line. For each
 * pool, Create points the child SpriteRenderer at that piece's sprite and initializes every pooled
 * SpriteLine from it. It then recycles those lines and deletes the temporary template, and
 * destroys the source renderer last.
 */
using UnityEngine;
using System.Collections.Generic;

public class TiledLinePool : MonoBehaviour
{
    public Sprite sprtLeft;
    public Sprite sprtCenter;
    public Sprite sprtRight;
    public RecyclablePrefab sprtLeftPool;
    public RecyclablePrefab sprtCenterPool;
    public RecyclablePrefab sprtRightPool;

    SpriteRenderer _sourceSprite;

    #region SRC SPRITE METHODS
    /// <summary>
    /// Lazyly finds source sprite and caches it
    /// </summary>
    public SpriteRenderer sourceSprite
    {
        get
        {
            if (_sourceSprite == null) _sourceSprite = GetComponentInChildren<SpriteRenderer>();
            return _sourceSprite;
        }
        private set
        {
            _sourceSprite = value;
        }
    }
    #endregion SRC SPRITE METHODS

    public void Create()
    {
        CreatePrefab(sprtLeft, sprtLeftPool);
        CreatePrefab(sprtCenter, sprtCenterPool);
        CreatePrefab(sprtRight, sprtRightPool);
        // Destroyed only after all three pools are built, because each CreatePrefab call reads it.
        Destroy(sourceSprite);
    }

    void CreatePrefab(Sprite sprite, RecyclablePrefab sprtPool)
    {
        sourceSprite.sprite = sprite;

        // A throwaway object with SpriteLine and Recyclable components becomes the pool's prefab
        // before Create runs.
        sprtPool.prefab = new GameObject("SpriteLine_" + sprite.name).AddComponent<SpriteLine>().gameObject.AddComponent<Recyclable>();
        sprtPool.Create();
        // This temp list of objs is used to later Recycle all.
        // We can't recycle while using GetNextFree()
        List<GameObject> requiredPrefabs = new List<GameObject>();
        while (true)
        {
            GameObject go = sprtPool.GetNextFree();
            if (go == null) break;

            go.SetActive(true);
            SpriteLine spriteLine = go.GetComponent<SpriteLine>();
            spriteLine.transform.parent = this.transform;
            spriteLine.Init(this.sourceSprite);
            requiredPrefabs.Add(go);
        }

        for (int i = 0; i < requiredPrefabs.Count; i++)
        {
            requiredPrefabs[i].GetComponent<Recyclable>().Recycle();
        }

        // The template is no longer needed once the pool has been created.
        Destroy(sprtPool.prefab.gameObject);
    }
}

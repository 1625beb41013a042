using UnityEngine;

[System.Serializable]
public class RecyclablePrefabsList
{
    public RecyclablePrefab[] recyclablePrefabs = new RecyclablePrefab[0];
    public bool startShuffled;

    int _index;

    public void Create()
    {
        for (int i = 0; i < recyclablePrefabs.Length; i++)
        {
            recyclablePrefabs[i].Create();
        }
    }

    public void Shuffle()
    {
        for (int i = recyclablePrefabs.Length - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            RecyclablePrefab swap = recyclablePrefabs[i];
            recyclablePrefabs[i] = recyclablePrefabs[j];
            recyclablePrefabs[j] = swap;
        }
        _index = 0;
    }

    /// <summary>
    /// a free instance of the next prefab in list order, skipping prefabs with none free; null when none is free
    /// </summary>
    public GameObject GetNextFree()
    {
        for (int i = 0; i < recyclablePrefabs.Length; i++)
        {
            GameObject go = recyclablePrefabs[_index].GetNextFree();
            _index = (_index + 1) % recyclablePrefabs.Length;
            if (go != null)
            {
                return go;
            }
        }
        return null;
    }
}

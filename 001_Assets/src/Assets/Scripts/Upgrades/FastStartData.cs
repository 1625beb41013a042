/*
 * A serializable pair of an int cost and an int height, so arrays of it can be edited in the Unity
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class FastStartData 
{
    public int cost;

    public int height;
}

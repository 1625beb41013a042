/*
 * Holds the vertex positions, texture coordinates and triangle indices that mesh generators fill
 * and GeneratedSprite.Generate receives; Clear empties them but keeps the list instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpriteMeshData
{
    public List<Vector3> vertices;
    public List<Vector2> texCoords;
    public List<int> triangles;
    

    public SpriteMeshData()
    {
        vertices = new List<Vector3>();
        texCoords = new List<Vector2>();
        triangles = new List<int>();
    }

    public void Clear()
    {
        vertices.Clear();
        texCoords.Clear();
        triangles.Clear();
    }
}

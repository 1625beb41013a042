/*
 * Builds a mesh from a GeneratedSpriteData description and from vertex lists, and draws it with a
 * MeshRenderer on the same object. Awake finds or adds a MeshFilter and a MeshRenderer. When data
 * is set, Awake then runs ApplyDataChanges, which creates the mesh and syncs sorting, material,
 * texture and tint. Generate fills the mesh from SpriteMeshData and keeps its arrays cached.
 * UpdateVertices and UpdateTextureCoords write into those cached arrays in place, so they rely on
 * an earlier Generate with the same counts. onMeshGenerated is raised after each full rebuild,
 * including the copy done when the mesh is recreated.
 */
using UnityEngine;
using System;

public class GeneratedSprite : MonoBehaviour {
  public GeneratedSpriteData data;
  /// <summary>
  /// Starts with an empty handler, so it can be invoked without a null check.
  /// </summary>
  public event Action onMeshGenerated = () => {};

  private Mesh _spriteMesh;
  private MeshRenderer _meshRenderer;
  private MeshFilter _meshFilter;
  private bool _isDynamic;

  /// <summary>
  /// These arrays persist between calls so that a same-sized regeneration overwrites them instead
  /// of allocating new ones.
  /// </summary>
  private Vector3[] _verticesBuffer;
  private Vector2[] _texCoordsBuffer;
  private int[] _trianglesBuffer;
  private Color[] _colorsBuffer;

  /// <summary>
  /// False before the first mesh exists and again after Clear empties it.
  /// </summary>
  public bool isGenerated { get { return _spriteMesh != null && _spriteMesh.vertexCount > 0; } }

  public void ApplyDataChanges() {
    // MarkDynamic is applied only when a mesh is created, so flipping isDynamic forces CreateMesh,
    // which carries the old geometry over to the new mesh.
    if (_spriteMesh == null || _isDynamic != data.isDynamic) {
      _isDynamic = data.isDynamic;
      CreateMesh();
    }
    if (_meshRenderer.sortingLayerName != data.sortingLayerName) {
      _meshRenderer.sortingLayerName = data.sortingLayerName;
    }
    if (_meshRenderer.sortingOrder != data.sortingOrder) {
      _meshRenderer.sortingOrder = data.sortingOrder;
    }
    // Known shader names reuse the shared materials held by MaterialManager; any other path gets
    // its own Material built from Shader.Find.
    if (_meshRenderer.sharedMaterial == null || _meshRenderer.sharedMaterial.shader.name != data.shaderPath) {
      if (data.shaderPath == Singleton<MaterialManager>.inst.spritesDefault.shader.name) {
        _meshRenderer.sharedMaterial = Singleton<MaterialManager>.inst.spritesDefault;
      } else if (data.shaderPath == Singleton<MaterialManager>.inst.spritesSolidColor.shader.name) {
        _meshRenderer.sharedMaterial = Singleton<MaterialManager>.inst.spritesSolidColor;
      } else if (data.shaderPath == Singleton<MaterialManager>.inst.spritesOpaque.shader.name) {
        _meshRenderer.sharedMaterial = Singleton<MaterialManager>.inst.spritesOpaque;
      } else {
        _meshRenderer.sharedMaterial = new Material(Shader.Find(data.shaderPath));
      }
    }
    if (_meshRenderer.sharedMaterial.mainTexture != data.texture) {
      // Reading sharedMaterial but writing through material gives this renderer its own material
      // instance, so the shared material's texture is left unchanged.
      _meshRenderer.material.mainTexture = data.texture;
    }
    if (_meshRenderer.sharedMaterial.color != data.tint) {
      _meshRenderer.material.color = data.tint;
    }
  }

  public void Generate(SpriteMeshData spriteMeshData, bool delayUntilVisible = true) {
    // Same vertex count means the cached arrays can be overwritten in place; for example, 4 new
    // vertices over a 4-vertex mesh reuse all three arrays and keep the existing colors.
    var vertexCountWasEqual = _spriteMesh.vertexCount == spriteMeshData.vertices.Count;
    if (vertexCountWasEqual) {
      for (int i = 0; i < spriteMeshData.vertices.Count; i++) _verticesBuffer[i] = spriteMeshData.vertices[i];
      for (int i = 0; i < spriteMeshData.texCoords.Count; i++) _texCoordsBuffer[i] = spriteMeshData.texCoords[i];
      for (int i = 0; i < spriteMeshData.triangles.Count; i++) _trianglesBuffer[i] = spriteMeshData.triangles[i];
    } else {
      // Clearing first drops old triangles that could index past a smaller new vertex array when
      // the vertices are assigned.
      _spriteMesh.Clear();
      _verticesBuffer = spriteMeshData.vertices.ToArray();
      _texCoordsBuffer = spriteMeshData.texCoords.ToArray();
      _trianglesBuffer = spriteMeshData.triangles.ToArray();
      // Colors are reset to white only when the vertex count changes.
      _colorsBuffer = new Color[spriteMeshData.vertices.Count];
      for (int i = 0; i < spriteMeshData.vertices.Count; i++) _colorsBuffer[i] = Color.white;
    }
    // Vertices are set before triangles so the triangle indices are checked against the new vertex
    // count.
    _spriteMesh.vertices = _verticesBuffer;
    _spriteMesh.uv = _texCoordsBuffer;
    _spriteMesh.triangles = _trianglesBuffer;
    if (!vertexCountWasEqual) _spriteMesh.colors = _colorsBuffer;
    _spriteMesh.RecalculateBounds();
    _spriteMesh.RecalculateNormals();
    onMeshGenerated();
  }

  public void Clear() {
    _spriteMesh.Clear();
  }

  public void UpdateVertices(SpriteMeshData spriteMeshData) {
    // The cached buffer must already hold at least this many vertices; bounds are refreshed here
    // but normals are not.
    for (int i = 0; i < spriteMeshData.vertices.Count; i++) _verticesBuffer[i] = spriteMeshData.vertices[i];
    _spriteMesh.vertices = _verticesBuffer;
    _spriteMesh.RecalculateBounds();
  }

  public void UpdateTextureCoords(SpriteMeshData spriteMeshData) {
    for (int i = 0; i < spriteMeshData.texCoords.Count; i++) _texCoordsBuffer[i] = spriteMeshData.texCoords[i];
    _spriteMesh.uv = _texCoordsBuffer;
  }

  void Awake() {
    _meshFilter = GetComponent<MeshFilter>();
    if (_meshFilter == null) {
      _meshFilter = gameObject.AddComponent<MeshFilter>();
    }
    _meshRenderer = gameObject.GetComponent<MeshRenderer>();
    if (_meshRenderer == null) {
      _meshRenderer = gameObject.AddComponent<MeshRenderer>();
    }
    // When data is null no mesh exists yet, so ApplyDataChanges has to run before Generate or
    // Clear.
    if (data != null) {
      ApplyDataChanges();
    }
  }

  void OnEnable() {
    // OnEnable follows Awake, so the renderer reference is already set here.
    _meshRenderer.enabled = true;
  }

  void OnDisable() {
    _meshRenderer.enabled = false;
  }

  void CreateMesh() {
    // The previous mesh is copied into the replacement and destroyed afterwards, because the
    // filter no longer references it.
    var lastMesh = _spriteMesh;

    _spriteMesh = new Mesh();
    if (_isDynamic) {
      _spriteMesh.MarkDynamic();
    }
    _spriteMesh.name = "GeneratedSpriteMesh_" + (_isDynamic ? "Dynamic" : "Static");
    _meshFilter.mesh = _spriteMesh;

    if (lastMesh != null) {
      Generate(lastMesh);
      Destroy(lastMesh);
    }
  }

  void Generate(Mesh otherMesh) {
    _spriteMesh.Clear();
    _spriteMesh.vertices = otherMesh.vertices;
    _spriteMesh.uv = otherMesh.uv;
    _spriteMesh.triangles = otherMesh.triangles;
    // Unlike the SpriteMeshData overload, this copy also carries over the vertex colors.
    _spriteMesh.colors = otherMesh.colors;
    _spriteMesh.RecalculateBounds();
    _spriteMesh.RecalculateNormals();
    onMeshGenerated();
  }

  void OnDestroy() {
    // The mesh was created with new Mesh by this component, so it is destroyed along with the
    // component.
    if (_spriteMesh != null) Destroy(_spriteMesh);
  }
}

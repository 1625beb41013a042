/*
 * Renders a sprite stretched along a Line as a strip mesh, one grid column per segment. Init must
 * run first: it clones the sprite into a GeneratedSpriteData and a GridSpriteInput and adds a
 * GeneratedSprite component to draw the mesh. Awake subscribes to the line's events. A full line
 * update rebuilds the mesh. A points-only update rebuilds it in static mode, but in dynamic mode
 * only moves the vertices and recomputes the UVs. onMeshUpdated fires after either path.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class SpriteLine : LineComponent
{
    public event System.Action onMeshUpdated = () => { };
    bool _isDynamic;    
    GeneratedSprite _generatedSprite;
    GeneratedSpriteData _generatedSpriteData;
    SpriteMeshData _spriteMeshData;
    GridSpriteInput _input;

    bool _flipX = false;
    bool _flipY = false;


    //
	// props
	//
	public override bool isDynamic {
        get { return _isDynamic; }
        set
        {
            // Changing the mode regenerates an existing mesh, so the generated data's isDynamic
            // flag stays in step.
            if (_isDynamic != value)
            {
                _isDynamic = value;
                if (this.isGenerated) Generate();
            }
        }
    }
    
    public override bool isGenerated {
        get { return _generatedSprite != null && _generatedSprite.isGenerated; }
    }

    public float spriteWidth {
        get { return _input.spriteWidth; }
    }

    public float spriteHeight {
        get { return _input.spriteHeight; }
    }

    public override bool flipX
    {
        get { return _flipX; }
        set { _flipX = value; }
    }

    public override bool flipY
    {
        get { return _flipY; }
        set { _flipY = value; }
    }


    //
	// messages
	//
	void Awake()
    {
        this.line.onPointsUpdated += OnPointsUpdated;
        this.line.onLineUpdated += OnLineUpdated;
    }

    void OnEnable()
    {
        // Nothing to do until Init has created the generated sprite.
        if (_generatedSprite == null) return;
        
        _generatedSprite.enabled = this.enabled;

        // Builds a mesh that was skipped or cleared while the line already had points.
        if (line != null && line.numPoints > 0 && !_generatedSprite.isGenerated) 
        {
            Generate();
        }
    }

    void OnDisable()
    {
        if (!isGenerated) return;
        
        _generatedSprite.enabled = this.enabled;
    }

    void OnLineUpdated()
    {
        if (this.enabled)
        {
            // A strip needs at least one segment (numPoints-1 columns), so fewer than two points
            // clears the mesh instead.
            if (line.numPoints < 2) 
            {
                Clear();
            }
            else
            {
                Generate();
            }
        }
    }

    void OnPointsUpdated()
    {
        if (this.enabled)
        {
            // Dynamic mode keeps the existing topology and moves vertices only; this assumes the
            // point count is unchanged since the last Generate.
            if (this.isDynamic) UpdateMesh();
            else OnLineUpdated();
        }
    }


    //
	// public
	//
	public override void Init(SpriteRenderer spriteRenderer)
    {
        this.line = line;

        // setup generated sprite data
        _generatedSpriteData = ScriptableObject.CreateInstance<GeneratedSpriteData>();
        _generatedSpriteData.CloneFromSprite(spriteRenderer);

        // setup grid sprite input
        _input = new GridSpriteInput();
        _input.CloneFromSprite(spriteRenderer);

        // setup generated sprite
        _generatedSprite = this.gameObject.AddComponent<GeneratedSprite>();
        _generatedSprite.data = _generatedSpriteData;

        // setup sprite mesh data
        _spriteMeshData = new SpriteMeshData();
    }


    //
	// private
	//
	void Generate()
    {
        _generatedSprite.data.isDynamic = this.isDynamic;
        _generatedSprite.ApplyDataChanges();

        _input.flipX = _flipX;
        _input.flipY = _flipY;

        // Builds a grid of numPoints-1 columns by one row from the sprite input, giving two
        // vertices per line point.
        GridMesh.GenerateUsingSprite(_spriteMeshData, line.numPoints-1, 1, _input, false);

        PositionVertices();
        RecalculateUVs();

        // Vertices and UVs are filled in before the mesh is handed to the generated sprite.
        _generatedSprite.Generate(_spriteMeshData, true);
        _generatedSprite.enabled = this.enabled;

        onMeshUpdated();
    }

    void Clear()
    {
        if (_generatedSprite.isGenerated) _generatedSprite.Clear();
    }

    void UpdateMesh()
    {
        PositionVertices();
        RecalculateUVs();
        _generatedSprite.UpdateVertices(_spriteMeshData);
        _generatedSprite.UpdateTextureCoords(_spriteMeshData);

        onMeshUpdated();
    }

    void PositionVertices()
    {
        line.PositionVerticesAlongLine(_spriteMeshData.vertices, _input.spriteHeight, lineAnchor);
    }

    void RecalculateUVs()
    {
        // Vertices come in pairs, one pair per line point, so i/2 is the point index.
        for (int i = 0; i < _spriteMeshData.vertices.Count; i += 2)
        {
            // u is the fraction of the line's length reached at this point. For example, 3 of a
            // total length of 10 gives u = 0.3, or 0.7 when flipped on X. The existing v values
            // are kept.
            float u = _input.flipX ? 1 - (line.magnitudes[i/2] / line.magnitude) : line.magnitudes[i/2] / line.magnitude;
            _spriteMeshData.texCoords[i] = new Vector2(u, _spriteMeshData.texCoords[i].y);
            _spriteMeshData.texCoords[i+1] = new Vector2(u, _spriteMeshData.texCoords[i+1].y);
        }

        // Maps the 0 to 1 coordinates into the sprite's texture rect.
        GridMesh.AdjustToTextureRect(_spriteMeshData, _input);
    }
}

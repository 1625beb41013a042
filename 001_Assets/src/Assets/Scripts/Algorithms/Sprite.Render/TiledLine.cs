/*
 * Lays a three-slice sprite along a line: a left cap, as many repeated center tiles as fit, and a
 * right cap. Each piece is a pooled SpriteLine that follows its own stretch of the path. Init
 * takes the TiledLinePool and builds the caps, and changing flipX, flipY or isDynamic afterwards
 * rebuilds them. On each line or point update, Generate recounts the centers, scales every piece
 * so together they cover the line, cuts the line at the cumulative widths and gives each piece its
 * points.
 */
using UnityEngine;
using System.Collections.Generic;
#pragma warning disable 0612

public class TiledLine : LineComponent
{
    public enum TiledPart { Left, Right, Center }

    [HideInInspector]
    public Vector2 centerStart;
    [HideInInspector]
    public Vector2 centerEnd;

    public int preallocatedSequences = 100;
    /// <summary>
    /// Reused across parts and calls; it is reallocated only when a part's point count differs from
    /// its length.
    /// </summary>
    Vector2[] _seqBuffer;
    
    // private
    bool _isDynamic;
    bool _flipX;
    bool _flipY;
    SpriteLine _slLeft;
    SpriteLine _slRight;
    List<SpriteLine> _slCenters;
    TiledLinePool _tiledLinePool;
    List<SpriteLine> _orderedList;
    // These two variables are used later in Generate() but created here for memory and performance reasons
    List<float> _distances;
    /// <summary>
    /// One point list per part, read by Generate at index i for part i; its length,
    /// preallocatedSequences, caps how many parts Generate can index.
    /// </summary>
    List<Vector2>[] _pointSequences;


    //
	// props
	//
	public override bool isGenerated
    {
        get { return _slLeft != null && _slLeft.isGenerated; }
    }

    public override bool isDynamic {
        get { return _isDynamic; }
        set
        {
            // Equal values are ignored. Before Init there are no parts, so the value is only
            // stored and Init builds with it.
            if (_isDynamic != value)
            {
                _isDynamic = value;
                if (_slLeft != null) Rebuild();
            }
        }
    }

    public override bool flipX
    {
        get { return _flipX; }
        set
        {
            if (_flipX != value)
            {
                _flipX = value;
                if (_slLeft != null) Rebuild();
            }
        }
    }

    public override bool flipY
    {
        get { return _flipY; }
        set
        {
            if (_flipY != value)
            {
                _flipY = value;
                if (_slLeft != null) Rebuild();
            }
        }
    }


    //
	// messages
	//
	void Awake()
    {
        this.line.onPointsUpdated += OnPointsUpdated;
        this.line.onLineUpdated += OnLineUpdated;

        _orderedList = new List<SpriteLine>();
        _distances = new List<float>();
        // Entries start null and are filled by line.GetPointSequences before Generate reads them.
        _pointSequences = new List<Vector2>[preallocatedSequences];
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void OnLineUpdated()
    {
        if (this.enabled)
        {
            // A line needs two points to have length; with fewer, centers go back to the pool and
            // the caps are emptied.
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
        // if line has already begun being generated
        if (this.enabled)
        {
            // we won't optimize OnPointsUpdated for TiledLines, it doesn't have material benefit
            Generate();
        }
    }


    //
	// public
	//
	public override void Init(SpriteRenderer renderer) {}
    public void Init(TiledLinePool tiledLinePool)
    {
        _tiledLinePool = tiledLinePool;
        _slCenters = new List<SpriteLine>();

        Rebuild();
    }



    //
	// private
	//
	void Rebuild()
    {
        if (_slLeft != null)
        {
            // Old caps and centers return to their pools before new ones are drawn, so every part
            // picks up the current flags.
            _slLeft.gameObject.GetComponent<Recyclable>().Recycle();
        }

        if (_slRight != null)
        {
            _slRight.gameObject.GetComponent<Recyclable>().Recycle();
        }

        while (_slCenters.Count > 0) 
            RemoveCenter();
        
        _slLeft = AddSpriteLine(TiledPart.Left);
        _slRight = AddSpriteLine(TiledPart.Right);
    }

    SpriteLine AddSpriteLine(TiledPart tiledPart)
    {
        GameObject go = null;

        switch (tiledPart)
        {
        case TiledPart.Left:
            go = _tiledLinePool.sprtLeftPool.GetNextFree();
            break;

        case TiledPart.Center:
            go = _tiledLinePool.sprtCenterPool.GetNextFree();
            break;

        case TiledPart.Right:
            go = _tiledLinePool.sprtRightPool.GetNextFree();
            break;
        }

        go.SetActive(true);

        SpriteLine spriteLine = go.GetComponent<SpriteLine>();
        // Each part is reparented under this line and takes its current flip and dynamic settings.
        spriteLine.transform.parent = this.transform;
        spriteLine.flipX = _flipX;
        spriteLine.flipY = _flipY;
        spriteLine.isDynamic = _isDynamic;

        return spriteLine;
    }

    void Clear()
    {
        // remove centers
        // for left, right we don't call spriteLine.Clear() because we are not suppose to delete those components forever
        // rather recycle them for using later
        while (_slCenters.Count > 0) RemoveCenter();
        _slLeft.line.Clear();
        _slRight.line.Clear();        
    }

    void Generate()
    {
        // because now we need this components
        _slLeft.enabled = true;
        _slRight.enabled = true;
            
        // One center is needed to read the tile width even when none will fit; any surplus is
        // removed below.
        if (_slCenters.Count == 0) AddCenter();

        float width = _slCenters[0].spriteWidth;
        float halfWidth = width * 0.5f;
        int centerRequired = 0;
        float usedWidth = _slLeft.spriteWidth + _slRight.spriteWidth;
        // Adds centers while the uncovered length exceeds half a tile. Example: caps 1 and 1, tile
        // 2, magnitude 5.5. Since 3 < 5.5, one center is added and used becomes 4. Since 5 < 5.5,
        // a second center is added and used becomes 6. Then 7 is not less than 5.5, so the loop
        // stops with two centers.
        while (usedWidth + halfWidth < line.magnitude)
        {
            centerRequired++;
            usedWidth += width;
        }
        // The same factor for every part makes the widths sum to the line length, e.g. 5.5/6 ≈
        // 0.917 above; it exceeds 1 when the gap left was under half a tile.
        float widthScale = line.magnitude / usedWidth;

        int totalParts = centerRequired + 2;
        while (_slCenters.Count < centerRequired) AddCenter();
        while (_slCenters.Count > centerRequired) RemoveCenter();

        _orderedList.Clear(); // need this to do this every time, because left and right may flip
        // With flipX the right cap goes first, so the caps swap ends along the line.
        _orderedList.Add(_flipX ? _slRight : _slLeft);
        for (int i = 0; i < _slCenters.Count; i++) _orderedList.Add(_slCenters[i]);
        _orderedList.Add(_flipX ? _slLeft : _slRight);

        _distances.Clear();
        float distance = 0;
        // Each entry is the cumulative end of a part, e.g. 0.917, 2.75, 4.583, 5.5 for the example
        // above.
        for (int i = 0; i < totalParts; i++)
        {
            distance += _orderedList[i].spriteWidth * widthScale;
            _distances.Add(distance);
        }
        line.GetPointSequences(_distances, _pointSequences);

        // These are the start points of the first center and of the last part; with no centers,
        // both come from the last part.
        centerStart = _pointSequences[1][0];
        centerEnd = _pointSequences[totalParts-1][0];

        for (int i = 0; i < totalParts; i++)
        {
            if (_seqBuffer == null)
            {
                _seqBuffer = _pointSequences[i].ToArray();
            }
            else if (_seqBuffer.Length != _pointSequences[i].Count)
            {
                _seqBuffer = _pointSequences[i].ToArray();
            }
            else
            {
                var listCount = _pointSequences[i].Count;
                for (int j = 0; j < listCount; j++) _seqBuffer[j] = _pointSequences[i][j];
            }
            _orderedList[i].lineAnchor = this.lineAnchor;
            _orderedList[i].line.SetPoints(_seqBuffer);
        }
    }

    void AddCenter()
    {
        _slCenters.Add(AddSpriteLine(TiledPart.Center));
    }

    void RemoveCenter()
    {
        SpriteLine sl = _slCenters[_slCenters.Count-1];
        _slCenters.Remove(sl);
        sl.GetComponent<Recyclable>().Recycle();
    }

}

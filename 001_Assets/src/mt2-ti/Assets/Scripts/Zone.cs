/*
 * Builds the level zone by zone. Setup resets the heights, the wall managers and every fill track.
 * Each SetupNewZone call then wires the zone's fill processors into the tracks, raises _top by the
 * zone height and builds wall pieces up to it. It runs the processors in a fixed order so that
 * surfaces and their colliders exist before the other tracks, the decorations and the zone event.
 * Requests for more walls from the left wall manager are forwarded as onNewZoneRequest.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelData
{
	public ZoneData[] zones;
}

public class Zone : Singleton<Zone>
{
	public WallManager wallManagerLeft;
    public WallManager wallManagerRight;
    public WallColliderManager wallColliderManager;

    public FillTrackWallSurface wallSurfaceTrack;
    public FillTrackPickups pickupsTrack;
    public FillTrack spikesTrack;
    public FillTrack spitterTrack;
    public FillTrack spikerTrack;
    public FillTrack mineTrack;
    public FillTrack rockTrack;
    public FillTrack obstaclePlantTrack;
    public FillTrack windBlowerTrack;

    public event System.Action onNewZoneRequest = delegate(){};

    ZoneData _zoneData;
    /// <summary>
    /// _top is where the current zone should end; _yVal is where the built walls actually end, and
    /// it can pass _top.
    /// </summary>
    int _top;
    int _yVal;
    ZoneWallData _zoneWallData;
    FpDeco _decoProcessor;

    public int currentZoneBottom
    {
        get {
            // For example, a _top of 300 and a zone height of 100 give a bottom of 200.
            return _top - _zoneData.height;
        }
    }

    public int currentZoneTop
    {
        get {
            return _top;
        }
    }

	void Awake ()
    {
        wallSurfaceTrack.SetParent(transform);
        pickupsTrack.SetParent(transform);
        spikesTrack.SetParent(transform);
        spitterTrack.SetParent(transform);
        spikerTrack.SetParent(transform);
        mineTrack.SetParent(transform);
        rockTrack.SetParent(transform);
        obstaclePlantTrack.SetParent(transform);
        windBlowerTrack.SetParent(transform);

        _decoProcessor = new FpDeco();
	}

    void OnEnable()
    {
        wallManagerLeft.onNewWallRequest += OnNewWallRequest;
    }

    void OnDisable()
    {
        wallManagerLeft.onNewWallRequest -= OnNewWallRequest;
    }

    void Start()
    {
        wallSurfaceTrack.Create();
        pickupsTrack.Create();
        spikesTrack.Create();
        spitterTrack.Create();
        spikerTrack.Create();
        mineTrack.Create();
        rockTrack.Create();
        obstaclePlantTrack.Create();
        windBlowerTrack.Create();
    }

    public void OnBuildHeight(float height)
    {
        wallManagerLeft.OnBuildHeight(height);
        wallManagerRight.OnBuildHeight(height);
    }

    public void Cleanup()
    {
        wallManagerLeft.Cleanup();
        wallManagerRight.Cleanup();

        // A new noise seed between 0 and 100, so the next run's walls differ.
        WallFormulaNoise.noiseSeed = Random.Range(0f, 100f);
    }

    public void Setup(int startY)
    {
        _top = startY;
        _yVal = startY;

        WallFormula.yBase = startY;
        // Item heights in the first zone are measured from startY.
        FillProcessor.yBase = startY;

        wallManagerLeft.Setup(startY);
        wallManagerRight.Setup(startY);

        _decoProcessor.Reset();
        wallSurfaceTrack.Reset();
        pickupsTrack.Reset();
        spikesTrack.Reset();
        spitterTrack.Reset();
        spikerTrack.Reset();
        mineTrack.Reset();
        rockTrack.Reset();
        obstaclePlantTrack.Reset();
        windBlowerTrack.Reset();
    }

    public float SetupNewZone(ZoneData zoneData)
    {
        wallSurfaceTrack.fillProcessor = zoneData.wallSurfaceProcessor;
        pickupsTrack.fillProcessor = zoneData.pickupProcessor;
        spikesTrack.fillProcessor = zoneData.spikesProcessor;
        spitterTrack.fillProcessor = zoneData.spitterProcessor;
        spikerTrack.fillProcessor = zoneData.spikerProcessor;
        mineTrack.fillProcessor = zoneData.mineProcessor;
        rockTrack.fillProcessor = zoneData.rockProcessor;
        obstaclePlantTrack.fillProcessor = zoneData.obstaclePlantProcessor;
        windBlowerTrack.fillProcessor = zoneData.windBlowerProcessor;
        
        _zoneData = zoneData;

        // Rebuilds the zone's pickup item list before the pickup track processes it.
        _zoneData.Setup();

        _top += zoneData.height;

        _zoneWallData = new ZoneWallData();
        _zoneWallData = BuildZoneWalls();

        // Surface processing has to come before BuildWallColliders, because FpWallSurface fills
        // the wallColliders lists that those two calls read.
        wallSurfaceTrack.Process(_zoneWallData);

        BuildWallColliders(_zoneWallData.leftEdgeData.wallColliders);
        BuildWallColliders(_zoneWallData.rightEdgeData.wallColliders);

        pickupsTrack.Process(_zoneWallData);
        spikesTrack.Process(_zoneWallData);
        spitterTrack.Process(_zoneWallData);
        spikerTrack.Process(_zoneWallData);
		mineTrack.Process(_zoneWallData);
        rockTrack.Process(_zoneWallData);
        obstaclePlantTrack.Process(_zoneWallData);
        windBlowerTrack.Process(_zoneWallData);

        _decoProcessor.Process(_zoneWallData);

        // The next zone's item heights start where the walls ended, not at _top. Walls ending at
        // 120 for a top of 100 give a yBase of 120.
        FillProcessor.yBase = _yVal;

        ZoneManager.FireZoneWallDataCreated(_zoneWallData);

        return _top;
    }

    void OnNewWallRequest()
    {
        onNewZoneRequest.Invoke();
    }

    void BuildWallColliders(List<WallColliderData> wallColliders)
    {
        for (int i = 0; i < wallColliders.Count; i++)
        {
            wallColliderManager.PlaceWallCollider(wallColliders[i]);
        }
    }

    /// <summary>
    /// spawns the walls for a whole zone. because of this process the zone height will always be correct.
    /// </summary>
    ZoneWallData BuildZoneWalls()
    {
        _zoneWallData.Clear();
        int side = 0;

        // Keeps adding wall pieces until _yVal reaches _top. With 30-unit pieces in a zone from 0
        // to 100, it builds at 0, 30, 60 and 90 and leaves _yVal at 120.
        while (_yVal < _top)
        {
            List<Vector2> lPoints = wallManagerLeft.BuildNextWall(_zoneData.wallDataSides[side].wallDataLeft);
            
            for (int i = 0; i < lPoints.Count; i++)
            {
                _zoneWallData.leftEdgeData.edgePoints.Add(lPoints[i]);
            }
            
            List<Vector2> rPoints = wallManagerRight.BuildNextWall(_zoneData.wallDataSides[side].GetWallDataRightFallbackLeft());

            for (int i = 0; i < rPoints.Count; i++)
            {
                // Right wall points are stored mirrored in x.
                _zoneWallData.rightEdgeData.edgePoints.Add(new Vector2(-1f * rPoints[i].x, rPoints[i].y));
            }

            // These are overwritten on each pass, so the type of the last piece built wins.
            _zoneWallData.leftEdgeData.baseWallType = _zoneData.wallDataSides[side].wallDataLeft.baseWallType;
            _zoneWallData.rightEdgeData.baseWallType = _zoneData.wallDataSides[side].wallDataRight.baseWallType;

            // Only the left piece's height advances the build height.
            _yVal += _zoneData.wallDataSides[side].wallDataLeft.height;
            WallFormula.yBase = _yVal;
            // The index stops at the last entry, which then repeats for any remaining height.
            side = Mathf.Min(side + 1, _zoneData.wallDataSides.Length - 1);
        }

        WallFormula.yBase = _yVal;

        return _zoneWallData;
    }

    public void DEBUG_Rebuild()
    {
        // Only rebuilds once a zone has been set up; it then cleans up the game and restarts from
        // height 0.
        if (_zoneData != null)
        {
            EventManager.FireGameCleanup();
            Setup(0);
        }
    }
}

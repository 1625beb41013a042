using UnityEngine;

public class ZoneManager : MonoBehaviour
{
    public static event System.Action<ZoneWallData> onZoneWallDataCreated = delegate(ZoneWallData a) {};

    public Zone zone;

    public LevelData levelData { get; set; }

    int _zoneIndex;
    bool _isSetup;

    public static void FireZoneWallDataCreated(ZoneWallData zoneWallData)
    {
        onZoneWallDataCreated(zoneWallData);
    }

    void OnEnable()
    {
        EventManager.onGameSetup += OnGameSetup;
        EventManager.onGameCleanup += OnGameCleanup;
        zone.onNewZoneRequest += OnNewZoneRequest;
    }

    void OnDisable()
    {
        EventManager.onGameSetup -= OnGameSetup;
        EventManager.onGameCleanup -= OnGameCleanup;
        zone.onNewZoneRequest -= OnNewZoneRequest;
    }

    /// <summary>
    /// builds ahead of the camera, as GLMainMenuState does in the menu
    /// </summary>
    void Update()
    {
        if (_isSetup)
        {
            zone.OnBuildHeight(Singleton<GameCameraModel>.inst.transform.position.y + 16f);
        }
    }

    public void OnBuildHeight(float height)
    {
        if (_isSetup)
        {
            zone.OnBuildHeight(height);
        }
    }

    void OnGameSetup()
    {
        // the cave starts at height 0
        zone.Setup(0);
        _isSetup = true;
    }

    void OnGameCleanup()
    {
        zone.Cleanup();
        _zoneIndex = 0;
    }

    /// <summary>
    /// answered at once: WallManager keeps asking until the walls reach the build height.
    /// the last zone repeats when the level has no more
    /// </summary>
    void OnNewZoneRequest()
    {
        ZoneData[] zones = levelData.zones;
        zone.SetupNewZone(zones[Mathf.Min(_zoneIndex, zones.Length - 1)]);
        _zoneIndex++;
    }
}

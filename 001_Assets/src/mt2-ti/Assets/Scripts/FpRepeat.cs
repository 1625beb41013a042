/*
 * Places items at x 0 every interval units of height, carrying _lastHit over from one zone to the
 * next.
 */
using UnityEngine;

[System.Serializable]
public class FpRepeat : FillProcessor
{
	public float interval;
	public bool placeOnOrigin;
    float _lastHit;

    public FpRepeat()
    {
    }

    public override void Reset()
    {
        // With interval 10 and a zone top of 35, placeOnOrigin gives hits at 0, 10, 20 and 30,
        // otherwise at 10, 20 and 30. The hit at 40 waits for a later zone.
        _lastHit = placeOnOrigin? -interval : 0f;
    }

    public override void Process(ZoneWallData zoneWallData)
    {
        float yEnd = zoneWallData.leftEdgeData.edgePoints[zoneWallData.leftEdgeData.edgePoints.Count - 1].y;

        while (_lastHit + interval < yEnd)
        {
            _lastHit += interval;
            PlaceDataSimple pd = new PlaceDataSimple();
            pd.angle = 0f;
            pd.position = new Vector2(0f, _lastHit);
            Place(pd);
        }
    }
}

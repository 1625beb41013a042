/*
 * Scatters random decorations just outside both walls, climbing from where the previous zone
 * stopped up to the top of the current zone.
 */
using UnityEngine;

public class FpDeco : FillProcessor
{
    static float minOffset = 1.5f;
    static float maxOffset = 3.5f;
    static float minSpace = .5f;
    static float maxSpace = 5f;

    /// <summary>
    /// Height of the next decoration. It is kept across Process calls so each zone continues the
    /// sequence, and Reset sets it back to 3.
    /// </summary>
    float _nextHeight;

    public FpDeco()
    {
    }

    public override void Reset()
    {
        _nextHeight = 3f;
        if (Singleton<DecoPool>.inst.recyclablePrefabsList.startShuffled)
        {
            Singleton<DecoPool>.inst.recyclablePrefabsList.Shuffle();
        }
    }

    public override void Process(ZoneWallData zoneWallData)
    {
        float yEnd = zoneWallData.leftEdgeData.edgePoints[zoneWallData.leftEdgeData.edgePoints.Count - 1].y;

        while (_nextHeight < yEnd)
        {
            Vector2 pos = Vector2.zero;
            pos.y = _nextHeight;
            float x;

            // Random.Range with ints excludes the upper bound, so this is an even choice between 0
            // and 1.
            bool left = Random.Range(0, 2) == 0;
            if (left)
            {
                LineMath.SampleXOnLine(zoneWallData.leftEdgeData.edgePoints.ToArray(), pos.y, out x);
                // Left items sit 1.5 to 3.5 units further left of the edge; right items sit the
                // same distance to the right of it.
                pos.x = x - Random.Range(minOffset, maxOffset);
            }
            else
            {
                LineMath.SampleXOnLine(zoneWallData.rightEdgeData.edgePoints.ToArray(), pos.y, out x);
                pos.x = x + Random.Range(minOffset, maxOffset);
            }

            Singleton<DecoPool>.inst.PlaceRandomDeco(pos, Random.Range(0f, 360f));

            // Spacing is 0.5 to 5 units. The loop ends once the height reaches the last point of
            // the left edge.
            _nextHeight += Random.Range(minSpace, maxSpace);
        }

        
    }
}

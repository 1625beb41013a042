using UnityEngine;

/// <summary>
/// Lays a chain of bones along a line of points, from the tail (first point) to the tip (last point)
/// </summary>
public class BoneLine : MonoBehaviour
{
    public int nBones = 10;
    public float boneLength = 0.5f;

    /// <summary>
    /// Child transforms named Bone0..BoneN-1, found or made on first use
    /// </summary>
    Transform[] _bones;

    /// <summary>
    /// Bone i sits at arc length i * boneLength from the tail, its up axis along the line
    /// </summary>
    public void UpdateLine(Vector2[] pts)
    {
        if (_bones == null)
            FindBones();

        int seg = 0;
        float segStart = 0;
        float segLength = Vector2.Distance(pts[0], pts[1]);

        for (int i = 0; i < nBones; i++)
        {
            float arc = i * boneLength;
            while (arc >= segStart + segLength && seg < pts.Length - 2)
            {
                segStart += segLength;
                seg++;
                segLength = Vector2.Distance(pts[seg], pts[seg + 1]);
            }

            Vector2 dir = pts[seg + 1] - pts[seg];
            float t = segLength > 0 ? Mathf.Clamp01((arc - segStart) / segLength) : 0;
            Vector2 pos = pts[seg] + dir * t;

            Transform bone = _bones[i];
            bone.position = new Vector3(pos.x, pos.y, bone.position.z);
            bone.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90);
        }
    }

    void FindBones()
    {
        _bones = new Transform[nBones];
        for (int i = 0; i < nBones; i++)
        {
            Transform bone = transform.FindChild("Bone" + i);
            if (bone == null)
            {
                bone = new GameObject("Bone" + i).transform;
                bone.parent = transform;
                bone.localPosition = Vector3.zero;
            }
            _bones[i] = bone;
        }
    }
}

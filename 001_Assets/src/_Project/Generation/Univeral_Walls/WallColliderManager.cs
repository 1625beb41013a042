/*
 * Places pooled wall colliders from WallColliderData and picks a 2D physics material by wall type.
 * Awake builds the pool, so PlaceWallCollider works only after it. Each call takes the next free
 * pooled object, activates it, and hands it the edge points, side, type name and material.
 */
using UnityEngine;

public class WallColliderManager : MonoBehaviour
{
    public RecyclablePrefab wallColliders;
    public PhysicsMaterial2D pmMud;
    public PhysicsMaterial2D pmRock;
    public PhysicsMaterial2D pmIce;
    public PhysicsMaterial2D pmBounce;

    void Awake()
    {
        this.wallColliders.Create();
    }

    public void PlaceWallCollider(WallColliderData data)
    {
        GameObject next = this.wallColliders.GetNextFree();
        next.SetActive(true);
        WallCollider wallCollider = next.GetComponent<WallCollider>();
        wallCollider.Place(
            data.edgePoints,
            data.isLeft,
            data.wallType.ToString(),
            GetPhysicsMaterial2DFromType(data.wallType)
        );
    }

    private PhysicsMaterial2D GetPhysicsMaterial2DFromType(WallType wallType)
    {
        switch (wallType)
        {
            case (WallType.Ice):
                return this.pmIce;
            case (WallType.Rock):
                return this.pmRock;
            case (WallType.Mud):
                return this.pmMud;
            case (WallType.Bounce):
                return this.pmBounce;
        }
        // Any other wall type gets no physics material.
        return null;
    }
}

// Unity layers used by the game; WallCollider puts the wall colliders on layer 10.
public enum CollisionLayer
{
    Default = 0,
    Wall = 10
}

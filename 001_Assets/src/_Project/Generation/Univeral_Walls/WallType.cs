// The names are the wall colliders' tags (WallColliderManager), parsed back with Enum<WallType>.TryParse.
public enum WallType
{
    None,
    Rock,
    Mud,
    Ice,
    Bounce
}

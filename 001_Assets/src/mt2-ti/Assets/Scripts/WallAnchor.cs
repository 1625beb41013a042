// Left, Right and Center must be 0..2: PickupSetRow picks one with (WallAnchor)Random.Range(0, 3).
public enum WallAnchor
{
    Left = 0,
    Right = 1,
    Center = 2,
    None = 3
}

/// <summary>
/// Anchors a line at its centre or at one side.
/// </summary>
public enum LineAnchor {
  Center,
  Left,
  Right
}

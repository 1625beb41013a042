/*
 * Maps cell x, y of the given grid dimensions to a Vector2.
 */
using UnityEngine;

public delegate Vector2 TexCoordsDelegate(GridDimensions dimensions, int x, int y);

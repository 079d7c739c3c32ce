/*
 * Holds a screen point and a separate depth, which Program's Position copies from the point's z.
 */
using UnityEngine;

internal class PositionPair {
    public Vector3 ScreenPosition { get; set; }
    public float Depth { get; set; }
}

using UnityEngine;

/// <summary>
/// One tile: its index in the tileset (row * columns + column, top row first), the world position
/// of the cell's centre, and the rotation and flips that the map gives it.
/// </summary>
public class TileInfor
{
    public int TileIndex;
    public Vector2 TilePosition;
    public Vector3 Angle;
    public bool FlipX;
    public bool FlipY;
}

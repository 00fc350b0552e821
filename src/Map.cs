using System.Collections.Generic;

/// <summary>
/// One level as MapBase reads it from its Tiled map: the size in tiles, the bounds in world units
/// (top-left at 0,0, y down to Bottom), the tile layers and the object groups.
/// </summary>
public class Map
{
    public int Width;
    public int Height;
    public float Left;
    public float Right;
    public float Top;
    public float Bottom;
    public string Tileset;
    public List<TileLayer> Layers = new List<TileLayer>();
    public List<ObjectLayer> Objects = new List<ObjectLayer>();
}

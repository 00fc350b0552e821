using System.Collections.Generic;

/// <summary>
/// A tile layer of the map; Items holds only the cells that have a tile.
/// </summary>
public class TileLayer
{
    public string Name;
    public List<TileInfor> Items = new List<TileInfor>();
}

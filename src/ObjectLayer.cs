using System.Collections.Generic;

/// <summary>
/// An object group of the map, such as "colider" or "collEnemy".
/// </summary>
public class ObjectLayer
{
    public string Name;
    public List<ObjectInfor> Items = new List<ObjectInfor>();
}

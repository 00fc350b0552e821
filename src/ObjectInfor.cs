using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One map object: its name, world position, shape points relative to that position, and its
/// custom properties.
/// </summary>
public class ObjectInfor
{
    public string Name;
    public Vector2 Position;
    public List<Vector2> Points = new List<Vector2>();
    public Dictionary<string, string> Properties = new Dictionary<string, string>();

    /// <summary>
    /// The property converted to T, or T's default (null for string) when the object lacks it.
    /// </summary>
    public T GetProperty<T>(string name)
    {
        string value;
        if (!Properties.TryGetValue(name, out value))
        {
            return default(T);
        }
        return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

/// <summary>
/// Base of GamePlayManager: reads a level's Tiled map (TMX text in Resources), slices the map's
/// tileset into Sprites through DataManager, and lays tile layers out as pooled tiles. A tile is
/// 0.64 world units; the map's top-left corner is at (0, 0) and rows go down along -y, so a map of
/// Height rows ends at -Height * 0.64.
/// </summary>
public class MapBase : MonoBehaviour
{
    public const float TileSize = 0.64f;
    // Tiled keeps a tile's flips in the top bits of its id.
    const uint FlipHorizontal = 0x80000000, FlipVertical = 0x40000000, FlipDiagonal = 0x20000000;

    public Map Map;
    public Sprite[] Sprites;
    public GameObject TilePrefab;
    public Material HiddenMaterial;

    public virtual void Awake()
    {
        Map = new Map();
        Sprites = new Sprite[0];
    }

    /// <summary>
    /// Loads the map named mapName (for example "level1-4") and its tileset's sprites.
    /// </summary>
    public virtual void CreateMap(string mapName)
    {
        TextAsset asset = Resources.Load<TextAsset>(mapName);
        if (asset == null)
        {
            Debug.LogError("Map not found: " + mapName);
            return;
        }
        Map = ReadMap(asset.text);
        DataManager.Instance.LoadSprites(Map.Tileset);
        Sprites = DataManager.DictSprites[Map.Tileset].ToArray();
    }

    /// <summary>
    /// The child that holds a tile layer's tiles, made on first use and switched on.
    /// </summary>
    public Transform CreateObjectGroup(string name)
    {
        Transform group = transform.Find(name);
        if (group == null)
        {
            group = new GameObject(name).transform;
            group.SetParent(transform, false);
        }
        group.gameObject.SetActive(true);
        return group;
    }

    /// <summary>
    /// Lays one tile per item under parent, drawn at the given sorting order; the hidden layer's
    /// tiles share HiddenMaterial, whose alpha GamePlayManager fades.
    /// </summary>
    public void CreateLayer(ref Transform parent, List<TileInfor> items, GameObject tilePrefab, int order, bool isHidden)
    {
        TileBase prefab = tilePrefab.GetComponent<TileBase>();
        foreach (TileInfor item in items)
        {
            TileBase tile = GamePool<TileBase>.Spawn(prefab, parent);
            tile.transform.localPosition = item.TilePosition;
            tile.transform.localEulerAngles = item.Angle;
            Sprite sprite = item.TileIndex < Sprites.Length ? Sprites[item.TileIndex] : null;
            tile.Show(sprite, item.FlipX, item.FlipY, order, isHidden ? HiddenMaterial : null);
        }
    }

    Map ReadMap(string text)
    {
        XElement root = XDocument.Parse(text).Root;
        Map map = new Map();
        map.Width = (int)root.Attribute("width");
        map.Height = (int)root.Attribute("height");
        map.Left = 0f;
        map.Top = 0f;
        map.Right = map.Width * TileSize;
        map.Bottom = -map.Height * TileSize;
        // World units per map pixel.
        float unit = TileSize / (int)root.Attribute("tilewidth");

        XElement tileset = root.Element("tileset");
        int firstGid = (int)tileset.Attribute("firstgid");
        map.Tileset = Path.GetFileNameWithoutExtension((string)tileset.Element("image").Attribute("source"));

        foreach (XElement e in root.Elements())
        {
            if (e.Name == "layer")
            {
                map.Layers.Add(ReadTileLayer(e, firstGid, map.Width));
            }
            else if (e.Name == "objectgroup")
            {
                map.Objects.Add(ReadObjectLayer(e, unit));
            }
        }
        return map;
    }

    TileLayer ReadTileLayer(XElement e, int firstGid, int width)
    {
        TileLayer layer = new TileLayer { Name = (string)e.Attribute("name") };
        string[] cells = ((string)e.Element("data")).Split(new[] { ',', '\n', '\r', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < cells.Length; i++)
        {
            uint gid = uint.Parse(cells[i], CultureInfo.InvariantCulture);
            if (gid == 0)
            {
                continue;
            }
            bool h = (gid & FlipHorizontal) != 0, v = (gid & FlipVertical) != 0, d = (gid & FlipDiagonal) != 0;
            TileInfor tile = new TileInfor();
            tile.TileIndex = (int)(gid & ~(FlipHorizontal | FlipVertical | FlipDiagonal)) - firstGid;
            tile.TilePosition = new Vector2((i % width) * TileSize + TileSize / 2f, -(i / width) * TileSize - TileSize / 2f);
            if (!d)
            {
                tile.FlipX = h;
                tile.FlipY = v;
            }
            else
            {
                // A diagonal flip with the others is a quarter turn, plus a flip where one is left over.
                tile.Angle = new Vector3(0, 0, v && !h ? 90 : -90);
                tile.FlipX = h && v;
                tile.FlipY = !h && !v;
            }
            layer.Items.Add(tile);
        }
        return layer;
    }

    ObjectLayer ReadObjectLayer(XElement e, float unit)
    {
        ObjectLayer layer = new ObjectLayer { Name = (string)e.Attribute("name") };
        foreach (XElement o in e.Elements("object"))
        {
            ObjectInfor item = new ObjectInfor();
            item.Name = (string)o.Attribute("name") ?? string.Empty;
            item.Position = new Vector2(Float(o, "x") * unit, -Float(o, "y") * unit);
            XElement shape = o.Element("polygon") ?? o.Element("polyline");
            if (shape != null)
            {
                foreach (string pair in ((string)shape.Attribute("points")).Split(' '))
                {
                    string[] xy = pair.Split(',');
                    item.Points.Add(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture) * unit, -float.Parse(xy[1], CultureInfo.InvariantCulture) * unit));
                }
            }
            else
            {
                float w = Float(o, "width") * unit, h = Float(o, "height") * unit;
                item.Points.AddRange(new[] { new Vector2(0, 0), new Vector2(w, 0), new Vector2(w, -h), new Vector2(0, -h) });
            }
            XElement properties = o.Element("properties");
            if (properties != null)
            {
                foreach (XElement p in properties.Elements("property"))
                {
                    item.Properties[(string)p.Attribute("name")] = (string)p.Attribute("value") ?? p.Value;
                }
            }
            layer.Items.Add(item);
        }
        return layer;
    }

    static float Float(XElement e, string attribute)
    {
        string value = (string)e.Attribute(attribute);
        return value == null ? 0f : float.Parse(value, CultureInfo.InvariantCulture);
    }
}

/*
 * Cuts a tileset texture from Resources into sprites and caches the list by name in a static
 * dictionary that all instances share. With IsViewSprites set, it also lays the sprites out as
 * objects for checking.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TilesetInfor
{
    /// <summary>
    /// The defaults describe a 14 by 26 grid of 32 pixel tiles with 2 pixels of padding.
    /// </summary>
    public int NumRow = 14;
    public int NumCol = 26;
    public int Padding = 2;
    public int TileSize = 32;
}

public class DataManager : MonoBehaviour
{
    public static DataManager Instance;
    public static Dictionary<string, List<Sprite>> DictSprites = new Dictionary<string, List<Sprite>>();
    public Sprite[] spritesHuongDan;
    /// <summary>
    /// Stage Level
    /// </summary>
    public int level;
    [SerializeField] private TilesetInfor _tilesetInfor;
    
    public bool IsViewSprites = false;
    
    private Texture2D texture;
    public GameObject TilePrefab;
    public List<GameObject> MonstersPrefab;
    public List<GameObject> ItemsPrefab;

    private void Awake()
    {
        Instance = this;
    }

    public void LoadSprites(string tileName) 
    {
        // A cached name returns at once, so each texture is cut only once and the preview grid is
        // not built again.
        if (DictSprites.ContainsKey(tileName))
        {
            return;
        }
        
        List<Sprite> sprites = new List<Sprite>();
        DictSprites.Add(tileName, sprites);
        texture = Resources.Load<Texture2D>(tileName); 

        // Rows run from the top of the texture down, so index 0 is the top-left tile and each tile
        // sits at row*NumCol+col.
        for (int i = _tilesetInfor.NumRow - 1; i >= 0; i--)
        {
            for (int j = 0; j < _tilesetInfor.NumCol; j++)
            {
                // With the defaults, column 1 of the bottom row starts at x 36 and y 18.
                Sprite sprite = Sprite.Create(
                    texture,
                    new Rect((_tilesetInfor.TileSize + _tilesetInfor.Padding) * j + _tilesetInfor.Padding, (_tilesetInfor.TileSize + _tilesetInfor.Padding) * i + _tilesetInfor.Padding + _tilesetInfor.TileSize/2, _tilesetInfor.TileSize, _tilesetInfor.TileSize),
                    new Vector2(0.5f, 0.5f));

                sprites.Add(sprite);
            }            
        }

        if (IsViewSprites)
        {
            for (int i = 0; i < _tilesetInfor.NumRow; i++)
            {
                for (int j = 0; j < _tilesetInfor.NumCol; j++)
                {
                    GameObject tile = new GameObject("tile");
                    // Tiles sit 0.32 units apart, with rows going down.
                    tile.transform.position = new Vector3(j * _tilesetInfor.TileSize * 0.01f, -i * _tilesetInfor.TileSize * 0.01f);
                    tile.AddComponent<SpriteRenderer>().sprite = sprites[i * _tilesetInfor.NumCol + j];
                }
            }
        }
    }
}

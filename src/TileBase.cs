using UnityEngine;

/// <summary>
/// The tile prefab's component: one pooled tile of a map layer.
/// </summary>
public class TileBase : MonoBehaviour
{
    public SpriteRenderer Renderer;
    public Material NormalMaterial;

    /// <summary>
    /// Sends every tile laid so far back to the pool.
    /// </summary>
    public void RecycleAll()
    {
        GamePool<TileBase>.RecycleAll2();
    }

    /// <summary>
    /// Draws the tile; a null material gives it back its own.
    /// </summary>
    public void Show(Sprite sprite, bool flipX, bool flipY, int order, Material material)
    {
        Renderer.sprite = sprite;
        Renderer.flipX = flipX;
        Renderer.flipY = flipY;
        Renderer.sortingOrder = order;
        Renderer.sharedMaterial = material ?? NormalMaterial;
    }
}

/*
 * Adds a tile-sized box collider to its object and, once Init is called, moves it one tile down
 * and back up forever, pausing 1.5 seconds before each one-second leg.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class SKTrap : MonoBehaviour
{
    internal BoxCollider2D collider2D;

    bool isMov;

    void Awake()
    {
        collider2D = gameObject.AddComponent<BoxCollider2D>();
        collider2D.size = new Vector2(MapBase.TileSize, MapBase.TileSize);
    }

    internal void Init()
    {
        isMov = false;
        Move();
    }

    void Move()
    {
        // The first leg after Init goes down, because Init sets isMov to false.
        var delta = isMov ? MapBase.TileSize : -MapBase.TileSize;

        transform
        .DOMove(new Vector3(transform.position.x, transform.position.y + delta), 1)
        .SetDelay(1.5f)
        .OnComplete(() =>
        {
            isMov = !isMov;
            Move();
        });
    }
}

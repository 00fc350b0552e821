/*
 * Sets up a brick tile from a kind id and a map id, then breaks breakable tiles when a weapon
 * trigger or a HeadRock collider touches them, playing a sound and spawning an effect before
 * deactivating the tile.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Rock : MonoBehaviour
{
    public List<Sprite> rockSprite1;
    public List<Sprite> rockSprite2;
    public List<Sprite> rockSprite3;
    public int idRock;
    
    public SpriteRenderer img;
    public BoxCollider2D coll;
    public void ChangeImage(int id , int idMap)
    {
        coll = GetComponent<BoxCollider2D>();
        img = GetComponent<SpriteRenderer>();
        img.color = Color.white;

        // Only map 44 resizes the collider to one tile; other maps keep the prefab size.
        switch (idMap)
        {
            case 44:
                coll.size =  new Vector2(MapBase.TileSize,MapBase.TileSize);
                break;
        }
        idRock = id;
        // Ids 1 and 2 make the tile breakable and disable the child collider; id 3 makes it
        // unbreakable and enables it; any other id leaves both unchanged.
        if(id == 1)
        {
            transform.GetChild(0).GetComponentInChildren<BoxCollider2D>().enabled = false;
            // Setting a component's tag sets the GameObject's tag, which the collision handlers
            // read back.
            coll.tag = "Break";
        }
        else if(id == 2)
        {
            transform.GetChild(0).GetComponentInChildren<BoxCollider2D>().enabled = false;
            coll.tag = "Break";
        }
        else if(id== 3)
        {
            transform.GetChild(0).GetComponentInChildren<BoxCollider2D>().enabled = true;
            coll.tag = "Notbreak";
        }
        // The sprite is picked by map id, not by the kind id.
        img.sprite = GamePlayManager.Instance.Sprites[idMap];
    }


    void OnDisable()
    {
        img.DOKill();
 
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Both tags must match: the incoming collider must be a weapon and this tile must be
        // breakable.
        if(collision.tag == "Weapon" && coll.tag == "Break")
        {
              ManagerSound.Instance.PlaySound(ManagerSound.Instance.Brick);
            Instantiate(EffManager.Ins.gachvo1,transform.position,transform.rotation);
            // Deactivating rather than destroying triggers OnDisable, which kills tweens on the
            // sprite.
            gameObject.SetActive(false);
        }
    }

    private void OnCollisionEnter2D(Collision2D other) {
        if(other.collider.tag == "HeadRock" && coll.tag == "Break")
        {
            ManagerSound.Instance.PlaySound(ManagerSound.Instance.Brick);
            Instantiate(EffManager.Ins.gachvo1,transform.position,transform.rotation);
            gameObject.SetActive(false);
        }
    }
    
}

using UnityEngine;

/// <summary>
/// A block that hides one pickup: the variant 0 to 5 that the map's tile chose. A shot, or the
/// player hitting it from below, lets the pickup out above the block.
/// </summary>
public class HideItem : MonoBehaviour
{
    public GameObject[] items;
    int id;
    bool isOpen;

    public void Options(int id)
    {
        this.id = id;
        isOpen = false;
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(false);
            items[i].transform.localPosition = Vector3.zero;
        }
    }

    void Open()
    {
        if (isOpen || id >= items.Length)
        {
            return;
        }
        isOpen = true;
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Item);
        items[id].transform.localPosition = new Vector3(0, MapBase.TileSize);
        items[id].SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Weapon")
        {
            Open();
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if (other.transform.tag == "Player" && other.transform.position.y < transform.position.y)
        {
            Open();
        }
    }
}

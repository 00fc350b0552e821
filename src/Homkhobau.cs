using UnityEngine;

/// <summary>
/// Treasure chest: the first touch opens it and lets out what it holds.
/// </summary>
public class Homkhobau : MonoBehaviour
{
    public SpriteRenderer img;
    public Sprite spriteOpen;
    public GameObject item;
    bool isOpen;

    void OnEnable()
    {
        isOpen = false;
        if (item)
        {
            item.SetActive(false);
        }
    }

    public void Open()
    {
        if (isOpen)
        {
            return;
        }
        isOpen = true;
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Item);
        img.sprite = spriteOpen;
        if (item)
        {
            item.SetActive(true);
        }
    }
}

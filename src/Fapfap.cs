using UnityEngine;

/// <summary>
/// Flight power-up pickup; the player hides it when taking it.
/// </summary>
public class Fapfap : MonoBehaviour
{
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message shown for two seconds, such as a quest that is done.
/// </summary>
public class SKMessages : MonoBehaviour
{
    public static SKMessages Instance;
    public GameObject panel;
    public Text txtMessage;

    void Awake()
    {
        Instance = this;
        panel.SetActive(false);
    }

    public void Show(string message)
    {
        txtMessage.text = message;
        panel.SetActive(true);
        CancelInvoke("Hide");
        Invoke("Hide", 2f);
    }

    void Hide()
    {
        panel.SetActive(false);
    }
}

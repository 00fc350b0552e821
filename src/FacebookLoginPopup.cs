using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the Facebook login that keeps purchases and unlocks backed up; its button logs in
/// through FacebookController.
/// </summary>
public class FacebookLoginPopup : MonoBehaviour
{
    public Button btnLogin;
    public Button btnClose;
    public Text txtLogin;

    void Awake()
    {
        btnLogin.onClick.AddListener(() =>
        {
            FacebookController.Instance.LoginFacebook(true, () => gameObject.SetActive(false));
        });
        btnClose.onClick.AddListener(() => gameObject.SetActive(false));
    }

    public void Show()
    {
        txtLogin.text = "Login";
        gameObject.SetActive(true);
    }

    /// <summary>
    /// After a logout the popup offers the login again.
    /// </summary>
    public void UpdateLogout()
    {
        txtLogin.text = "Login";
    }
}

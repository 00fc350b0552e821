using System;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// Backs up purchases and unlocks for the signed-in Facebook user. The backup server is a
/// stand-in (GameBackupServer in stubs/) that keeps each user's backup on this machine.
/// </summary>
public class GameBackupController : MonoBehaviour
{
    public static GameBackupController Instance;
    public static Action OnLoadDataComplete;
    public GameBackupInfor Infor = new GameBackupInfor();
    public FacebookLoginPopup FacebookLoginPopup;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// After a login: loads the user's backup, lets the shop items merge it with their prefs, and
    /// saves the merged result.
    /// </summary>
    public void LoadData()
    {
        string userId = FacebookController.GetUserId();
        string data = GameBackupServer.Download(userId);
        Infor = string.IsNullOrEmpty(data) ? new GameBackupInfor() : JsonUtility.FromJson<GameBackupInfor>(data);
        if (OnLoadDataComplete != null)
        {
            OnLoadDataComplete();
        }
        SaveData();
    }

    /// <summary>
    /// After a purchase or unlock: saves the backup when a user is signed in, otherwise offers the
    /// login.
    /// </summary>
    public void CheckLoginFacebook()
    {
        if (FB.IsLoggedIn)
        {
            SaveData();
        }
        else
        {
            FacebookLoginPopup.Show();
        }
    }

    public void ResetData()
    {
        Infor = new GameBackupInfor();
    }

    void SaveData()
    {
        GameBackupServer.Upload(FacebookController.GetUserId(), JsonUtility.ToJson(Infor));
    }
}

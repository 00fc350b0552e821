using System.Collections.Generic;

/// <summary>
/// What the cloud backup keeps for a user: the purchases (such as "remove_ads") and the unlocked
/// weapons and skins ("weapon<N>", "skin<N>").
/// </summary>
[System.Serializable]
public class GameBackupInfor
{
    public List<string> Iaps = new List<string>();
    public List<string> WeaponSkins = new List<string>();

    public bool GetIap(string key)
    {
        return Iaps.Contains(key);
    }

    public void SetIap(string key, bool value)
    {
        Set(Iaps, key, value);
    }

    public bool GetWeaponSkin(string key)
    {
        return WeaponSkins.Contains(key);
    }

    public void SetWeaponSkin(string key, bool value)
    {
        Set(WeaponSkins, key, value);
    }

    static void Set(List<string> list, string key, bool value)
    {
        list.Remove(key);
        if (value)
        {
            list.Add(key);
        }
    }
}

// Stand-in for the game's cloud backup server, which can't be had here: it keeps each user's backup as a file on this
// machine, in a folder beside the game's data folder (so that wiping the game's data leaves the backups), unless the
// host sets another.
using System.IO;
using UnityEngine;

public static class GameBackupServer
{
    static string folder;
    public static string Folder
    {
        get { return folder ?? Path.Combine(Path.GetDirectoryName(Application.persistentDataPath.TrimEnd('/', '\\')), "backup-server"); }
        set { folder = value; }
    }

    public static void Upload(string userId, string data)
    {
        if (string.IsNullOrEmpty(userId)) return;
        Directory.CreateDirectory(Folder);
        File.WriteAllText(Path.Combine(Folder, userId + ".json"), data);
        Debug.Log("Backup saved for user " + userId);
    }

    public static string Download(string userId)
    {
        string file = Path.Combine(Folder, (userId ?? "") + ".json");
        return string.IsNullOrEmpty(userId) || !File.Exists(file) ? null : File.ReadAllText(file);
    }
}

/*
 * Persists any serializable object with BinaryFormatter to a file named fileName plus .sk under
 * Application.persistentDataPath, and reads it back into the requested type.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;

public class ReadWriteFile
{
    public const string defaultExtention = ".sk";
    public ReadWriteFile()
    {

    }

    /// <summary>
    /// save file in binary
    /// </summary>
    /// <param name="data"></param>
    /// <param name="fileName"></param>
    public static void Save<T>(T data, string fileName)
    {
        // File.Create overwrites any existing save. Any error is only logged, so the caller gets
        // no signal that saving failed.
        try
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/" + fileName + defaultExtention);
            bf.Serialize(file, data);
            file.Close();
        }
        catch (Exception e)
        {
            Debug.Log("Luu loi! " + e.Message);
        }
    }
    public static T Read<T>(string fileName)
    {
        Debug.Log(Application.persistentDataPath);
        // For a missing file, Convert.ChangeType(null, T) gives null for reference types, and
        // MapLevelManager.Start checks for that null to build a fresh save. Deserialization errors
        // are not caught here.
        if (File.Exists(Application.persistentDataPath + "/" + fileName + defaultExtention))
        {
            T data;

            BinaryFormatter bf = new BinaryFormatter();

            using (FileStream fileStream = File.Open(Application.persistentDataPath + "/" + fileName + defaultExtention, FileMode.Open))
            {
                data = (T)bf.Deserialize(fileStream);
            }

            return data;
        }
        else
            return (T)Convert.ChangeType(null, typeof(T));
    }
}

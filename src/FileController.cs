/*
 * Saves objects as XML files under Application.persistentDataPath and loads them back, and reads
 * and writes text and PNG assets. CreateFile and ReadFile both build their path with GetPath, so a
 * name maps to "<persistentDataPath>/<name>.xml" in both directions. For images, a PNG in
 * persistent data takes precedence over the copy in Resources.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class FileController
{
    public static void CreateFile<T>(string fileName,T t)
    {
        XmlSerializer xml = new XmlSerializer(typeof(T));
        // FileMode.Create truncates an existing file, so each save replaces the previous contents.
        Stream str = new FileStream(GetPath(fileName), FileMode.Create);
        xml.Serialize(str, t);
        str.Close();
    }

    public static T ReadFile<T>(string fileName)
    {
        if (!File.Exists(GetPath(fileName)))
        {
            // For a missing file, a reference type T yields null. For a value type T,
            // Convert.ChangeType throws instead.
            return (T)Convert.ChangeType(null, typeof(T));
        }

        XmlSerializer xml = new XmlSerializer(typeof(T));
        using (Stream str = new FileStream(GetPath(fileName), FileMode.Open))
        using (XmlReader reader = XmlReader.Create(str, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
        {
            return (T)xml.Deserialize(reader);
        }
    }

    public static string GetPath(string fileName)
    {
        return string.Format("{0}/{1}.xml",Application.persistentDataPath,fileName);
    }

    public static void SaveToResource(string fileName,string data)
    {
        File.WriteAllText(string.Format("{0}/AdsSDK/Resources/{1}.xml", Application.dataPath, fileName), data);
    }

    public static string ReadFromResource(string fileName)
    {
        return Resources.Load<TextAsset>(fileName).text;
    }

    public static void SaveImageToResources(string textureName, Texture2D texture)
    {
        var bytes = texture.EncodeToPNG();
        var file = Path.Combine(Application.persistentDataPath, textureName + ".png");

        // Outside play mode, the PNG is written into the project's Resources/MoregameImages
        // folder, which is where ReadImageFromReources falls back to.
        if (!Application.isPlaying)
        {
            file = Path.Combine(Application.dataPath + "/AdsSDK/Resources/MoregameImages/", textureName + ".png");
        }

        File.WriteAllBytes(file, bytes);
    }

    public static Texture2D ReadImageFromReources(string textureName)
    {
        string file = Path.Combine(Application.persistentDataPath, textureName + ".png");

        if (File.Exists(file))
        {
            Debug.Log("Read moregame from memory");
            // The 300x300 size is a placeholder: LoadImage resizes the texture to the PNG's own
            // dimensions.
            Texture2D texture = new Texture2D(300, 300);
            texture.LoadImage(File.ReadAllBytes(file));
            return texture;
        }

        Debug.Log("Read moregame from resources folder");
        return Resources.Load<Texture2D>("MoregameImages/" + textureName); ;
    }

}

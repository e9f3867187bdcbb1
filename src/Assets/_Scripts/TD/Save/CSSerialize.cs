/*
 * Stores any value XmlSerializer can handle in Unity PlayerPrefs under a string key. Save
 * serializes it to XML, Base64-encodes the bytes and writes the text; Load reverses those steps.
 * Load must be called with the same T that Save used.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// シリアライズ
/// </summary>
public class Serialize
{
    public Serialize() { }

    /// <summary>
    /// シリアライズ＋セーブ
    /// </summary>
    public static void Save<T>(string prefKey, T serializableObject)
    {
        string xmlString;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            xmlSerializer.Serialize(memoryStream, serializableObject);

            //--配列に変換
            xmlString = Convert.ToBase64String(memoryStream.ToArray());
        }

        //--セーブ
        PlayerPrefs.SetString(prefKey, xmlString);
    }

    /// <summary>
    /// ロード＋デシリアライズ
    /// </summary>
    public static T Load<T>(string prefKey)
    {
        // A missing key gives default(T), which is null for reference types such as string, rather
        // than an exception.
        if (!PlayerPrefs.HasKey(prefKey))
        {
            return default(T);
        }

        string xmlString = PlayerPrefs.GetString(prefKey);

        object deserializedObject;
        using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(xmlString)))
        {
            var xmlSerializer = new XmlSerializer(typeof(T));
            var readerSettings = new XmlReaderSettings();
            // With no resolver, the reader does not fetch external entities or DTDs named in the
            // stored XML.
            readerSettings.XmlResolver = null;
            using (var xmlReader = XmlReader.Create(memoryStream, readerSettings))
            {
                deserializedObject = xmlSerializer.Deserialize(xmlReader);
            }
        }

        return (T)deserializedObject;
    }
}

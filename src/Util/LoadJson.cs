/*
 * Reads a JSON file from the Resources/Data folder under Application.dataPath and deserializes it
 * with JsonUtility, returning default(T) when the file is missing or empty.
 */
using System.IO;
using UnityEngine;

namespace Util
{
    public class LoadJson : MonoBehaviour
    {
        public static T LoadJsonFromFile<T>(string jsonFileName)
        {
            string jsonFilePath = Application.dataPath + "/Resources/Data/" + jsonFileName;
            if (!File.Exists(jsonFilePath))
            {
                return default(T);
            }
            StreamReader streamReader = new StreamReader(jsonFilePath);
            string json = streamReader.ReadToEnd();
            streamReader.Close();
            if (json.Length > 0)
            {
                return JsonUtility.FromJson<T>(json);
            }
            return default(T);
        }

    }
}

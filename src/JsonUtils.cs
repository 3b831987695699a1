using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Thin wrappers over JsonFx for reading and writing typed data.
/// </summary>
public class JsonUtils
{
    public static T ParserDataFromTxtFile<T>(string from_file_txt)
    {

        // A missing resource gives a null asset, and reading its text then throws.
        TextAsset asset = Resources.Load(from_file_txt, typeof(TextAsset)) as TextAsset;
        T data = JsonReader.Deserialize<T>(asset.text);
        return data;
    }

    public static string ExportDataString<T>(T inputDataObj)
    {
        return JsonWriter.Serialize(inputDataObj);
    }

    public static T ParserDataFromJsonString<T>(string json)
    {
        T data = JsonReader.Deserialize<T>(json);
        return data;
    }
}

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
        return JsonReader.Deserialize<T>(asset.text);
    }

    public static string ExportDataString<T>(T inputDataObj)
    {
        return JsonWriter.Serialize(inputDataObj);
    }

    public static T ParserDataFromJsonString<T>(string json)
    {
        return JsonReader.Deserialize<T>(json);
    }
}

/// <summary>
/// The ad client's name for the JSON helpers; it hands on to LevelLoader's.
/// </summary>
public class JsonUtils
{
    public static string ExportDataString<T>(T inputDataObj)
    {
        return LevelLoader.ExportDataString(inputDataObj);
    }

    public static T ParserDataFromJsonString<T>(string json)
    {
        return LevelLoader.ParserDataFromJsonString<T>(json);
    }
}

/*
 * Provides static JsonFx helpers that deserialize a Resources TextAsset, a file on disk or a
 * string into T, and serialize an object back to a JSON string.
 */
using UnityEngine;
using JsonFx.Json;
using System.IO;
public class LevelLoader : MonoBehaviour {
	
	// file txt trong Resource
	public static T ParserDataFromTxtFile <T>(string from_file_txt)
	{
		// The Resources path has no file extension; the as cast gives null if the asset is missing
		// or is not text.
		TextAsset 	asset 	= Resources.Load(from_file_txt, typeof(TextAsset)) as TextAsset;
		return JsonReader.Deserialize<T>(asset.text);
	}

	// file tren disk
	public static T ParserDataOnDisk <T>(string file)
	{

		StreamReader reader = new StreamReader(file);
		string	tempData = reader.ReadToEnd();
		reader.Close();
		return JsonReader.Deserialize<T>(tempData);
	}
	// export data ra
	public static string ExportDataString <T>(T inputDataObj)
	{
		return JsonWriter.Serialize(inputDataObj);
	}

	public static T ParserDataFromJsonString <T>(string json)
	{
		return JsonReader.Deserialize<T>(json);
	}
}

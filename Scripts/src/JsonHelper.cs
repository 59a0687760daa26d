using Newtonsoft.Json;

/// <summary>
/// JSON text of client objects (the local game's save) and back.
/// </summary>
public static class JsonHelper
{
    /// <summary>
    /// Returns the JSON text of obj.
    /// </summary>
    public static string Serialize(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }

    /// <summary>
    /// Returns the object of type T that the JSON text holds.
    /// </summary>
    public static T Deserialize<T>(string text)
    {
        return JsonConvert.DeserializeObject<T>(text);
    }
}

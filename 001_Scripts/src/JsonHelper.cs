using Newtonsoft.Json;

/// <summary>
/// JSON text of client objects (the local game's save).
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
}

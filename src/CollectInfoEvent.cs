using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The game's analytics, handed to the phone through AndroidManager.SendEvent.
/// </summary>
public static class CollectInfoEvent
{
    /// <summary>
    /// Sends the event under its name, with the arguments read as name, value pairs and sent as a
    /// JSON object: ("CarId", "5") gives {"CarId":"5"}; no arguments send "".
    /// </summary>
    public static void SendEvent(CollectEventType type, params string[] args)
    {
        var param = new Dictionary<string, string>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            param[args[i]] = args[i + 1];
        }
        AndroidManager.Instance.SendEvent(type.ToString(), param.Count > 0 ? JsonConvert.SerializeObject(param) : "");
    }

    /// <summary>
    /// The value is appended to the event's name: MergeCar_ with "12" sends "MergeCar_12".
    /// </summary>
    public static void SendEventWithCount(CollectEventType type, string count)
    {
        AndroidManager.Instance.SendEvent(type.ToString() + count, "");
    }
}

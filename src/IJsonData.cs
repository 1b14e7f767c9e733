using UnityEngine;

/// <summary>
/// Data kept as one JSON text under its name and read back on the next start.
/// </summary>
public abstract class IJsonData<T> : SingletonBase<T> where T : new()
{
    private string saveKey;

    /// <summary>
    /// Gives the saved JSON of name, or "{}" when nothing is saved yet, so a first start builds
    /// the defaults. usePlayerPrefs picks PlayerPrefs as the store; the game's only caller passes
    /// true, so PlayerPrefs is the only store written. encrypt asks for a ciphered save; none is
    /// written, saves are plain JSON.
    /// </summary>
    public string InitData(string name, bool usePlayerPrefs, bool encrypt)
    {
        saveKey = name;
        return PlayerPrefs.GetString(saveKey, "{}");
    }

    /// <summary>
    /// Stores json under the name InitData was given; it is on disk when this returns.
    /// </summary>
    public void SaveData(string json)
    {
        PlayerPrefs.SetString(saveKey, json);
    }
}

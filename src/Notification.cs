using Newtonsoft.Json;
using UnityEngine;

public class Notification : MonoSingletonBase<Notification>
{
    private string[] noti_Keys = new string[3]
    {
        "Notification1",
        "Notification2",
        "Notification3"
    };

    public override void Init()
    {
        // Keeps this object across scene loads; renaming drops the "(Singleton)" name a created
        // instance gets.
        DontDestroyOnLoad(this.gameObject);
        this.gameObject.name = "Notification";
    }

    private void OnApplicationPause(bool paused)
    {
    }
}

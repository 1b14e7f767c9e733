using UnityEngine;

/// <summary>
/// The phone's settings for the menus, set once at start; the race engine sets its own.
/// </summary>
public class PlatformSetting : SingletonBase<PlatformSetting>
{
    public override void Init()
    {
        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;
    }
}

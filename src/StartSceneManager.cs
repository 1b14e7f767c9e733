/*
 * Copies the build's language into settings, then starts several singleton managers in Awake;
 * Start, which runs after this object's Awake, loads MainScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartSceneManager : MonoBehaviour
{
    void Awake()
    {
        SettingData.Instance.Language = BuildSetting.Instance.languageType;
        TimeManager.Instance.Init();
        PlatformSetting.Instance.Init();
        AtlasManager.Instance.Init();

        AutoShowPanel.Instance.Init();

        AndroidManager.Instance.Init();
        Notification.Instance.Init();
    }

    // Use this for initialization
    void Start ()
    {
        SceneManager.LoadScene("MainScene");
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part of the scenes: the root objects whose Awake and Start set each scene going. A
/// root with serialized fields is made from the Resources placeholder of its name (its fields
/// filled with blank children); the panels themselves come from the scene's UI manager.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("StartScene", () =>
        {
            Transform ui = Canvas();
            Root<StartSceneManager>();
            Root<LoadingPanel>(ui);
        });
        SceneManager.Register("MainScene", () =>
        {
            Canvas();
            Root<RedPointMgr>();
            Root<GamePSPool>();
            Root<UIManager>();
        });
        SceneManager.Register("GameScene", () =>
        {
            Transform ui = Canvas();
            Root<GameLight>().gameObject.AddComponent<Light>();
            CameraSpeedUpEffects effects = Root<CameraSpeedUpEffects>();
            effects.psGO.AddComponent<ParticleSystem>();
            effects.perfectPSGO.AddComponent<ParticleSystem>();
            Root<GameUIManager>();
            Root<MatchPanel>(ui);
        });
    }

    /// <summary>The UI camera and the canvas, with the UI object the panels go under.</summary>
    private static Transform Canvas()
    {
        var camera = new GameObject("UICamera").AddComponent<Camera>();
        var canvas = new GameObject("Canvas").AddComponent<Canvas>();
        canvas.worldCamera = camera;
        var ui = new GameObject("UI");
        ui.transform.SetParent(canvas.transform, false);
        return ui.transform;
    }

    private static T Root<T>(Transform parent = null) where T : Component
    {
        string name = typeof(T).Name;
        GameObject go = Object.Instantiate(Resources.Load<GameObject>("Scene/" + name));
        go.name = name;
        go.transform.SetParent(parent, false);
        return go.GetComponent<T>();
    }
}

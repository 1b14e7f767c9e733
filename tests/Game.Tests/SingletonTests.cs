using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SingletonTests
{
    [Fact]
    public void NotificationIsCreatedOnceAndOutlivesASceneLoad()
    {
        SceneManager.Register("Empty", () => new GameObject("SceneObject"));
        SceneManager.LoadScene("Empty");
        PlayerLoop.RunFrame(1f / 60f);

        Notification first = Notification.Instance;
        first.Init();
        Assert.Equal("Notification", first.gameObject.name);

        SceneManager.LoadScene("Empty");
        PlayerLoop.RunFrame(1f / 60f);

        Assert.True(first != null);
        Assert.Same(first, Notification.Instance);
        Assert.NotNull(GameObject.Find("Notification"));
        PlayerLoop.Quit();
    }
}

/*
 * Exposes this object's Light through a static Instance so SetLightColor can recolor it; the Light
 * is fetched in Start.
 */
using UnityEngine;
/// <summary>
/// 游戏灯光控制类
/// </summary>
public class GameLight : MonoBehaviour
{
    public static GameLight Instance;
    private Light gameLight;
    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        gameLight = GetComponent<Light>();
    }

    public void SetLightColor(Color color)
    {
        gameLight.color = color;
    }
}

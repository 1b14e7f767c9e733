using UnityEngine;

public class SceneColorData : ICSVData<SceneColorData>
{
    public SceneColorData()
    {
        InitData("SceneColorData");
    }

    public string getTexture(string id)
    {
        return GetProperty("texture", id);
    }

    public Color getColor(int id)
    {
        Color color = Color.blue;
        // The Color cell is parsed as an HTML color string.
        ColorUtility.TryParseHtmlString(GetProperty("Color", id), out color);
        return color;
    }
}

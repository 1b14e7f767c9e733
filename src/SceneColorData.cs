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
        // The Color cell is parsed as an HTML color string; a cell that does not parse keeps blue.
        if (ColorUtility.TryParseHtmlString(GetProperty("Color", id), out Color parsed))
        {
            color = parsed;
        }
        return color;
    }
}

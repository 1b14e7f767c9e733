/*
 * Fills one ranking row with its rank number, the player's count and the player's name. A medal
 * sprite from the UI atlas is shown only for ranks 1 to 3.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
public class MainRankItem : MonoBehaviour
{
    public TextMeshProUGUI rankTxt;
    public TextMeshProUGUI CountTxt;
    public Text nameTxt;
    public Image rankIcon;
    public void Init(int index, RankPlayerInfo info)
    {
        rankTxt.text = index.ToString();
        CountTxt.text = info.count.ToString();
        nameTxt.text = info.name;
        // The icon is switched on first because a pooled row may come back with it hidden from an
        // earlier rank above 3. The default case hides it again for ranks 4 and up.
        rankIcon.gameObject.SetActive(true);
        switch (index)
        {
            case 1:
                rankIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon-di1");
                break;
            case 2:
                rankIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon-di2");
                break;
            case 3:
                rankIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon-di3");
                break;
            default:
                rankIcon.gameObject.SetActive(false);
                break;
        }
    }
}

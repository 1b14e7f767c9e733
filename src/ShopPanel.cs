/*
 * Hosts the shop's two tabs, cars and props. Init initializes both pages once, and ShowContent
 * turns on one tab's content, shows its page and swaps the tab button sprites and label colors.
 * Each Show opens on the car tab and reports the shop start point to AdManager, and Hide reports
 * the end point.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PathologicalGames;

public class ShopPanel : BasePanel
{
    public GameObject carContent;
    public GameObject propContent;
    public BasePage carPanel;
    public BasePage propPanel;
    public Image btnCarImage;
    public Image btnPropImage;

    ContentType curContentType;

    public override void Init()
    {
        base.Init();

        carPanel.Init();
        propPanel.Init();
    }

    void ShowContent(ContentType contentType)
    {
        curContentType = contentType;

        // The two content objects are set to opposite states, so exactly one tab's content is
        // active.
        carContent.SetActive(contentType == ContentType.Car);
        propContent.SetActive(contentType == ContentType.Prop);

        if (contentType == ContentType.Car)
        {
            carPanel.Show();
        }
        else
        {
            propPanel.Show();
        }

        // The selected tab uses the btn_left sprite and a dark blue label (RGB 16, 54, 100); the
        // other tab uses btn_right and white.
        string btnCarSprite = (contentType == ContentType.Car) ? "btn_left" : "btn_right";
        string btnPropSprite = (contentType == ContentType.Prop) ? "btn_left" : "btn_right";
        btnCarImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, btnCarSprite);
        btnCarImage.transform.GetComponentInChildren<TextMeshProUGUI>().color = (contentType == ContentType.Car) ? new Color(0x10 / 255f, 0x36 / 255f, 0x64 / 255f) : Color.white;
        btnPropImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, btnPropSprite);
        btnPropImage.transform.GetComponentInChildren<TextMeshProUGUI>().color = (contentType == ContentType.Prop) ? new Color(0x10 / 255f, 0x36 / 255f, 0x64 / 255f) : Color.white;
    }

    public override void Show()
    {
        base.Show();
        // The panel always reopens on the car tab, whichever tab was open before.
        ShowContent(ContentType.Car);

        AdManager.Instance.SendPointType(AdPointType.ShopStart);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.SendPointType(AdPointType.ShopEnd);
    }

    public void CloseOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        UIManager.Instance.HidePanel();
    }

    public void CarOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        ShowContent(ContentType.Car);
    }

    public void PropOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        ShowContent(ContentType.Prop);
    }
}

/// <summary>
/// Ways a shop row can be obtained, chosen for each row in ShopItem.MaxCarIdChange.
/// </summary>
public enum BuyType
{
    Coin,
    Jewel,
    Unlock,
    Video
}

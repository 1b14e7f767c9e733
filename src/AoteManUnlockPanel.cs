/*
 * On opening, fills the name text and the UI-atlas icon for the character id tied to the current
 * level; the close handler plays a sound and hides the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AoteManUnlockPanel : BasePanel
{
    public TextMeshProUGUI nameTxt;
    public Image icon;

    public override void Show()
    {
        base.Show();
        int id = AotemanData.Instance.GetAoteManIdByLevel();

        nameTxt.text = AotemanData.Instance.GetName(id);

        string iconName = AotemanData.Instance.GetIconName(id);
        icon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
    }

    public void CloseOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        UIManager.Instance.HidePanel();
    }
}

using UnityEngine;

/// <summary>
/// Base of the pages inside a panel (mission and rank tabs, the redeem-code pages). A page is
/// shown and hidden by its panel.
/// </summary>
public class BasePage : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}

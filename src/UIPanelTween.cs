using DG.Tweening;
using UnityEngine;

/// <summary>
/// Pops its panel in (scale 0.9 to 1 over 0.2 s, unscaled time) each time it is shown, unless
/// TweenEnabled was turned off for a switch between panels.
/// </summary>
public class UIPanelTween : MonoBehaviour
{
    public bool TweenEnabled { get; set; } = true;

    private void OnEnable()
    {
        if (TweenEnabled)
        {
            transform.localScale = Vector3.one * 0.9f;
            transform.DOScale(1f, 0.2f).SetUpdate(true);
        }
    }
}

/*
 * Spins the icon endlessly, one full turn per second, while the panel is enabled; disabling kills
 * the tween.
 */
using DG.Tweening;
using UnityEngine;

public class WaitPanel : BasePanel
{
    public Transform icon;
    Tweener twn;
    private void OnEnable()
    {
        twn = icon.DOLocalRotate(Vector3.forward * 360, 1, RotateMode.WorldAxisAdd).SetLoops(-1);
    }

    private void OnDisable()
    {
        twn.Kill();
    }
}

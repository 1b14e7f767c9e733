using UnityEngine;

/// <summary>
/// Base of every panel. UIManager or GameUIManager calls Init once when the scene starts, Show
/// each time the panel opens and Hide when it closes. Show makes the panel clickable again and
/// re-arms its click event.
/// </summary>
public class BasePanel : MonoBehaviour
{
    /// <summary>
    /// Set while a click waits for its answer (an ad, a tween), so repeat taps are ignored.
    /// </summary>
    protected bool isClick;

    /// <summary>
    /// True until the panel's click event has been sent once in this showing.
    /// </summary>
    protected bool isSendEvent;

    public virtual void Init()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        isClick = false;
        isSendEvent = true;
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }
}

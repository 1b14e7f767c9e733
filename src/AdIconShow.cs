/*
 * Shows or hides the ad icon from the build setting, and recenters the button text when the icon
 * is hidden.
 */
using UnityEngine;

public class AdIconShow : MonoBehaviour
{
    public GameObject adIcon;

    public GameObject btnTex;

    void Awake()
    {
        if (adIcon)
        {
            adIcon.SetActive(BuildSetting.Instance.IsShowAdIcon);
        }

        if (btnTex == null)
        {
            return;
        }

        Vector3 authoredPosition = btnTex.transform.localPosition;
        if (!BuildSetting.Instance.IsShowAdIcon)
        {
            // Zero local position puts the text at its parent's origin.
            btnTex.transform.localPosition = Vector3.zero;
        }
        else
        {
            btnTex.transform.localPosition = authoredPosition;
        }
    }
}

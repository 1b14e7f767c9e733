/*
 * Shows one badge object per panel type and a summary badge that is visible while the sign-in or
 * mission badge is on. AddRedPoint and RemoveRedPoint switch on the panel type and toggle that
 * panel's badge. Each first checks the badge's current state, so a repeated call returns early
 * without touching anything. Only the sign-in and mission cases change the shared counter, and
 * each call then recomputes the summary badge from it. Awake publishes the singleton, places the
 * root by device type and hides the summary badge.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using PathologicalGames;
using UnityEngine;
/// <summary>
/// 红点管理器
/// </summary>
public class RedPointMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until this component has awoken.
    /// </summary>
    public static RedPointMgr Instance;

    public GameObject singinRed;
    public GameObject missionRed;

    public GameObject lotteryRed;

    public GameObject charactoeRed;

    public GameObject shopRedPoint;

    public GameObject allRedPoint;

    /// <summary>
    /// Counts only the sign-in and mission badges currently shown; it alone decides whether
    /// allRedPoint is visible.
    /// </summary>
    private int redpointCount;

    void Awake(){
        Instance = this;
        redpointCount = 0;
        RectTransform rect = GetComponent<RectTransform>();
        // Sets the world position, not the anchored position: -90 on devices the check accepts,
        // -65 elsewhere.
        if (Util.IsIphoneXDevice())
        {
            rect.position = new Vector3(0, -90, 0);
        }
        else
        {
            rect.position = new Vector3(0, -65, 0);
        }
        // Hidden at start to match a count of zero.
        allRedPoint.SetActive(false);
    }

    public void AddRedPoint(PanelType type){
        switch(type){
            case PanelType.SignInPanel:
                // The activeSelf guard stops a second add for the same badge from counting it
                // twice.
                if (singinRed.activeSelf) return;
                redpointCount += 1;
                singinRed.SetActive(true);
                break;
            case PanelType.MissionPanel:
                if (missionRed.activeSelf) return;
                redpointCount += 1;
                missionRed.SetActive(true);
                break;
            // Lottery, car-select and shop toggle only their own badge and leave the counter
            // alone, so they never show or hide allRedPoint.
            case PanelType.LotteryPanel:
                if (lotteryRed.activeSelf) return;
                lotteryRed.SetActive(true);
                break;
            case PanelType.CarSelectPanel:
                if (charactoeRed.activeSelf) return;
                charactoeRed.SetActive(true);
                break;
            case PanelType.ShopPanel:
                if (shopRedPoint.activeSelf) return;
                shopRedPoint.SetActive(true);
                break;
            default:
                break;
        }
        // For example, adding sign-in then mission gives 2 and shows the summary; the early
        // returns above skip this line.
        allRedPoint.SetActive(redpointCount > 0);
    }
    
    public void RemoveRedPoint(PanelType type){
        switch(type){
            case PanelType.SignInPanel:
                // Only an active badge is decremented, so removing twice in a row cannot push the
                // count below zero.
                if (!singinRed.activeSelf) return;
                redpointCount -= 1;
                singinRed.SetActive(false);
                break;
            case PanelType.MissionPanel:
                if (!missionRed.activeSelf) return;
                redpointCount -= 1;
                missionRed.SetActive(false);
                break;
            case PanelType.LotteryPanel:
                if (!lotteryRed.activeSelf) return;
                lotteryRed.SetActive(false);
                break;
            case PanelType.CarSelectPanel:
                if (!charactoeRed.activeSelf) return;
                charactoeRed.SetActive(false);
                break;
            case PanelType.ShopPanel:
                if (!shopRedPoint.activeSelf) return;
                shopRedPoint.SetActive(false);
                break;
            default:
                break;
        }
        allRedPoint.SetActive(redpointCount > 0);
    }
}

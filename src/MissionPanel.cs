/*
 * Hosts a mission tab and an achievement tab, switching which page is visible and restyling the
 * two tab buttons. It keeps the tab badges and the panel's red point in step with whether either
 * page has a reward to claim. Init must run first: it sets the static Instance, initialises both
 * pages and registers CheckRedPoint on the "MissionRedPoint" event. The chosen tab is kept in
 * contentType, so reopening the panel returns to it, and Mission is chosen the first time.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MissionPanel : BasePanel
{
    public static MissionPanel Instance;
    public GameObject missionContent;
    public GameObject achievementContent;
    public GameObject missionTip;
    public GameObject achievementTip;
    public MissionPage missionPage;
    public AchievementPage achievementPage;
    public Image btnMissionImage;
    public Image btnAchievementImage;
    public enum ContentType { Mission = 0, Achievement, None }
    private ContentType contentType = ContentType.None;
    public override void Init()
    {
        Instance = this;
        base.Init();
        missionPage.Init();
        achievementPage.Init();
        EventManager.Add("MissionRedPoint", CheckRedPoint);
        CheckRedPoint();
    }

    /// <summary>
    /// Each page's HasCanGet drives that page's own tip badge. The panel-level red point is added
    /// if either page returns true and removed only when both return false.
    /// </summary>
    public void CheckRedPoint()
    {
        bool achievementCanGet = achievementPage.HasCanGet();
        bool missionCanGet = missionPage.HasCanGet();
        achievementTip.SetActive(achievementCanGet);
        missionTip.SetActive(missionCanGet);
        if (achievementCanGet || missionCanGet)
            RedPointMgr.Instance.AddRedPoint(PanelType.MissionPanel);
        else
            RedPointMgr.Instance.RemoveRedPoint(PanelType.MissionPanel);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.SendPointType(AdPointType.MissionEnd);
    }

    /// <summary>
    /// The active tab gets the "btn_left" sprite and a dark blue label, and the other tab gets
    /// "btn_right" and a white label. Any value other than Mission shows the achievement page.
    /// </summary>
    private void ShowContent(ContentType contentType)
    {
        this.contentType = contentType;
        string missionSpriteName = contentType == ContentType.Mission ? "btn_left" : "btn_right";
        string achievementSpriteName = contentType == ContentType.Achievement ? "btn_left" : "btn_right";
        btnMissionImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, missionSpriteName);
        btnMissionImage.transform.GetComponentInChildren<TextMeshProUGUI>().color = contentType == ContentType.Mission ? new Color(0.0627451f, 0.2117647f, 0.3921569f) : Color.white;
        btnAchievementImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, achievementSpriteName);
        btnAchievementImage.transform.GetComponentInChildren<TextMeshProUGUI>().color = contentType == ContentType.Achievement ? new Color(0.0627451f, 0.2117647f, 0.3921569f) : Color.white;
        // Showing the mission page rebuilds its rows from MissionData through that page's Show.
        if (contentType == ContentType.Mission)
        {
            missionPage.Show();
            achievementPage.Hide();
        }
        else
        {
            missionPage.Hide();
            achievementPage.Show();
        }
    }

    public override void Show()
    {
        base.Show();
        // None is the state before the first Show; after that, the stored tab is reused.
        if (this.contentType == ContentType.None)
            ShowContent(ContentType.Mission);
        else
        ShowContent(contentType);
        // The MissionStart ad point sent here pairs with the MissionEnd point that Hide sends.
        AdManager.Instance.SendPointType(AdPointType.MissionStart);
    }

    /// <summary>
    /// Re-runs Show on the visible page so its list is rebuilt. If called before any Show, it
    /// selects the Mission tab.
    /// </summary>
    public void RefreshData()
    {
        if (this.contentType == ContentType.None)
            ShowContent(ContentType.Mission);
        else
            ShowContent(contentType);
    }

    public void MissionClick()
    {
        ShowContent(ContentType.Mission);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }
    public void AchievementClick()
    {
        ShowContent(ContentType.Achievement);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }

    public void CloseClick()
    {
        UIManager.Instance.HidePanel();
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }
}

/*
 * Lets the player browse the game scenes in a loop, see which are locked, choose one and follow
 * progress toward unlocking the next. Scene ids are 1-based while SceneFinishCountList is 0-based,
 * so scene n's finish count sits at index n - 1, and the list's length sets sceneCount. sceneId is
 * the scene in use and showSceneId is the one on screen. SetData resets both to PlayerData's
 * GameScene, and ChangeSceneUI redraws for showSceneId after the arrow buttons or a swipe move it.
 * The tab buttons switch to CarSelectPanel.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectScenePanel : BasePanel
{
    public GameObject selectBtn;
    public GameObject useBtn;
    public GameObject unlockBtn;
    public GameObject maskImage;
    public GameObject progressObj;

    public Image titleImage;
    public Image progress;
    public Image sceneImage;
    public Image fontImage;
    public TextMeshProUGUI progressText;
    public TextMeshProUGUI descText;

    public static SelectScenePanel Instance;
    /// <summary>
    /// Init overwrites this from SceneFinishCountList, so 4 applies only before Init runs.
    /// </summary>
    int sceneCount = 4;
    int sceneId = 1;
    int showSceneId = 1;

    public override void Init()
    {
        Instance = this;
        sceneCount = PlayerData.Instance.SceneFinishCountList.Count;
        // A GameScene below 1 would index before the start of the list, so it is raised to 1.
        if (PlayerData.Instance.GameScene < 1)
        {
            PlayerData.Instance.GameScene = 1;
        }
    }

    public override void Show()
    {
        base.Show();
        SetData();
    }


    void SetData()
    {
        sceneId = PlayerData.Instance.GameScene;
        showSceneId = sceneId;
        titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SceneData.Instance.GetTitleImage(showSceneId));
        fontImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SceneData.Instance.GetFontImage(showSceneId));
        fontImage.SetNativeSize();

        // SetData treats the chosen scene as unlocked and shows it as in use, with full progress
        // as the default.
        selectBtn.SetActive(false);
        unlockBtn.SetActive(false);
        maskImage.SetActive(false);
        useBtn.SetActive(true);
        progress.fillAmount = 1;
        progressText.text = "100%";
        sceneImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SceneData.Instance.GetPlatformImage(showSceneId));
        sceneImage.SetNativeSize();
        // The last scene has nothing after it, so it gets no progress bar. Otherwise, the finish
        // count at index showSceneId (the next scene's entry) is compared with the next scene's
        // unlock count.
        if (showSceneId < sceneCount)
        {
            float curUnlockCount = SceneData.Instance.GetUnlockCount(showSceneId + 1);
            float curFinishCount = PlayerData.Instance.SceneFinishCountList[showSceneId];
            if (curFinishCount < curUnlockCount)
            {
                progressObj.SetActive(true);
                // Both values are floats, so the ratio is not truncated: 6 of 10 gives a fill of
                // 0.6 and 60%. The (int) cast rounds the percentage down, so 2 of 3 shows 66%.
                progress.fillAmount = curFinishCount / curUnlockCount;
                progressText.text = (int)((curFinishCount / curUnlockCount) * 100) + "%";

                string desc = SceneData.Instance.GetUnlocking(showSceneId + 1);
                descText.text = LanguageData.Instance.GetText(desc);
            }
            else
            {
                progressObj.SetActive(false);
            }
        }
        else
        {
            progressObj.SetActive(false);
        }

    }

    public void ChangeSceneUI(int showId = 0)
    {
        // 0 keeps the current showSceneId, which is how the arrow buttons call it.
        if (showId != 0)
        {
            showSceneId = showId;
        }
        titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SceneData.Instance.GetTitleImage(showSceneId));
        fontImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SceneData.Instance.GetFontImage(showSceneId));
        fontImage.SetNativeSize();

        float unlockCount = SceneData.Instance.GetUnlockCount(showSceneId);
        // A scene is locked while its own finish count is below its unlock count; a locked scene
        // shows the unlock button and mask and hides select and use.
        if (PlayerData.Instance.SceneFinishCountList[showSceneId - 1] < unlockCount)
        {
            selectBtn.SetActive(false);
            useBtn.SetActive(false);
            unlockBtn.SetActive(true);
            maskImage.SetActive(true);
        }
        else
        {
            unlockBtn.SetActive(false);
            maskImage.SetActive(false);
            // For an unlocked scene, the scene in use shows the use button and any other scene
            // shows the select button.
            selectBtn.SetActive(sceneId == showSceneId ? false : true);
            useBtn.SetActive(sceneId == showSceneId ? true : false);
        }
        sceneImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, SceneData.Instance.GetPlatformImage(showSceneId));
        sceneImage.SetNativeSize();
        if (showSceneId < sceneCount)
        {
            float curUnlockCount = SceneData.Instance.GetUnlockCount(showSceneId + 1);
            float curFinishCount = PlayerData.Instance.SceneFinishCountList[showSceneId];
            if (curFinishCount < curUnlockCount)
            {
                progressObj.SetActive(true);
                progress.fillAmount = curFinishCount / curUnlockCount;
                progressText.text = (int)((curFinishCount / curUnlockCount) * 100) + "%";
                string desc = SceneData.Instance.GetUnlocking(showSceneId + 1);
                descText.text = LanguageData.Instance.GetText(desc);
            }
            else
            {
                progressObj.SetActive(false);
            }
        }
        else
        {
            progressObj.SetActive(false);
        }
    }

    public void RightBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        showSceneId++;
        // Wraps around: going past the last scene returns to 1, and LeftBtnOnclick wraps 1 back to
        // sceneCount.
        if (showSceneId > sceneCount)
        {
            showSceneId = 1;
        }
        ChangeSceneUI(0);
    }

    public void LeftBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        showSceneId--;
        if (showSceneId < 1)
        {
            showSceneId = sceneCount;
        }
        ChangeSceneUI(0);
    }

    public void SelectBtnOnclick()
    {
        // There is no lock check here; ChangeSceneUI makes the select button visible only for
        // unlocked scenes.
        PlayerData.Instance.GameScene = showSceneId;
        sceneId = showSceneId;
        selectBtn.SetActive(false);
        useBtn.SetActive(true);
        unlockBtn.SetActive(false);
    }

    public void CloseBtnOnclick()
    {
        // Turns tweening back on for this panel, which the two switch buttons below turn off.
        Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = true;
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        UIManager.Instance.ShowPanel(PanelType.MainPanel);
    }

    //切换商店到人物选择面板
    public void CharactorBtnOnclick()
    {
        // TweenEnabled is turned off on both this panel and CarSelectPanel before switching, and
        // the matching part of CarSelectPanel is opened after ShowPanel.
        Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = false;
        CarSelectPanel.Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = false;

        UIManager.Instance.ShowPanel(PanelType.CarSelectPanel);
        CarSelectPanel.Instance.charactorSelectPartOnclick();
    }

    public void CarBtnOnclick()
    {
        Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = false;
        CarSelectPanel.Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = false;

        UIManager.Instance.ShowPanel(PanelType.CarSelectPanel);
        CarSelectPanel.Instance.CarSelectPartOnclick();
    }
}

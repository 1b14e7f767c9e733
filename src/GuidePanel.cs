/*
 * Drives the tutorial overlay on the main screen. Each click guide clones a target button into
 * cloneContainer, strips its Button components so the copy is only visual, places clickArea over
 * it and animates the finger toward it; ClickAreaNext then performs the real button action and
 * advances progress. The first-play guide runs GuideStep 1 to 3 through CheckGuide, ending in a
 * drag-to-merge hint finished by a CombieNewCar event or after 10 seconds. Character, distance
 * game and level-entry guides start separately and are tracked with isCharactorGuide,
 * charactorStep, isDistanceGameGuide and isEnterGuide, with completion flags saved in PlayerData.
 */
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuidePanel : BasePanel
{
    public static GuidePanel Instance;

    //手指
    public Transform finger;
    //Ёник
    public Transform cloneContainer;
    //увБъ
    public TextMeshProUGUI dialogText;
    //ЕуЛїЧјгђ
    public RectTransform clickArea;
    //тЛЦщ
    public Image BG;
    //тЄё
    public GameObject masks;
    /// <summary>
    /// Mask shown only by the character selection hint; DistanceGameGuide turns it off.
    /// </summary>
    public GameObject mask2;
    public override void Init()
    {
        base.Init();
        Instance = this;

        // Players past level 6 who never saw the character guide get it marked done, so
        // CharactorGuide returns at once for them.
        if (SingletonBase<PlayerData>.Instance.PlayerLevel > 6 && !SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide)
        {
            SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide = true;
        }
    }

    public override void Show()
    {
        base.Show();
        MainPanel.Instance.HideLevelBtnPs();
    }

    public override void Hide()
    {
        base.Hide();
        gameObject.SetActive(false);
        // Restores levelBtnPs, which Show hid through HideLevelBtnPs.
        MainPanel.Instance.levelBtnPs.SetActive(true);
    }

    public bool CheckGuide()
    {
        // Steps above 3 mean the first-play guide is over, since AfterUpgradeCar sets step 4. A
        // step of 0 or below passes this check, runs no branch, yet still shows the panel and
        // returns true.
        if (SingletonBase<PlayerData>.Instance.IsFinshGuide || SingletonBase<PlayerData>.Instance.GuideStep > 3)
            return false;

        //ЧхПеЩњГЩЕФЖЋЮї
        for (int i = cloneContainer.childCount - 1; i >= 0; i--)
        {
            // Clears clones left by the previous guide step before a new one is made.
            Destroy(cloneContainer.GetChild(i).gameObject);
        }

        switch (SingletonBase<PlayerData>.Instance.GuideStep)
        {
            case 1:
                FirstEnterGameGuide();
                break;
            case 2:
                BuyCarGuide();
                break;
            case 3:
                UpgradeCarGuide();
                break;
        }
        UIManager.Instance.ShowPanel(PanelType.GuidePanel);
        return true;
    }

    private GameObject CloneGameObject(Transform t)
    {
        // The copy is placed in cloneContainer at the same world position, scale and rotation so
        // it sits exactly over the original.
        GameObject clone = Instantiate(t.gameObject);
        clone.transform.SetParent(cloneContainer);
        clone.transform.position = t.position;
        clone.transform.localScale = t.localScale;
        clone.transform.eulerAngles = t.eulerAngles;

        Button[] buttons = clone.GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; i++)
        {
            // Removing Button components leaves the copy inert; the real action is triggered from
            // ClickAreaNext instead.
            Destroy(buttons[i]);
        }

        //ЩшжУgameobjectДѓаЁ
        clickArea.gameObject.SetActive(true);
        // clickArea takes the clone's sizeDelta and position, so the target must have a
        // RectTransform or this line throws.
        clickArea.sizeDelta = clone.GetComponent<RectTransform>().sizeDelta;
        clickArea.position = clone.transform.position;

        return clone;
    }


    private void FirstEnterGameGuide()
    {
        BG.raycastTarget = true;

        //ЕуЛїПЊЪМгЮЯЗ
        dialogText.text = SingletonBase<LanguageData>.Instance.GetText("ClickGame");
        // GameObject.Find returns null if this hierarchy path changes, and the next line would
        // then throw.
        GameObject enterGameButton = GameObject.Find("Canvas/UI/MainPanel/BtnContainer/BtnLevel");

        CloneGameObject(enterGameButton.transform);

        finger.DOKill();
        finger.position = enterGameButton.transform.position + new Vector3(0, -140);
        // Finger starts 140 units below the button and bobs 50 units up and back forever; DOKill
        // above stops any earlier loop so tweens don't stack.
        finger.DOMoveY(50, 0.5f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        finger.localEulerAngles = Vector3.zero;

        dialogText.transform.position = enterGameButton.transform.position + new Vector3(0, -230);
    }

    private void BuyCarGuide()
    {
        BG.raycastTarget = true;

        //ЕуЛїжиДІИЕЛЏ
        dialogText.text = SingletonBase<LanguageData>.Instance.GetText("ClickBuyCar");
        GameObject buyCarButton = GameObject.Find("Canvas/UI/MainPanel/BottomContainer/BtnBuy");

        CloneGameObject(buyCarButton.transform);

        finger.DOKill();
        // Mirror of the first step: finger 140 above the button, rotated 180 degrees to point
        // down, bobbing 50 units downward.
        finger.position = buyCarButton.transform.position + new Vector3(0, 140);
        finger.DOMoveY(-50, 0.5f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        finger.localEulerAngles = new Vector3(0, 0, 180);

        dialogText.transform.position = buyCarButton.transform.position + new Vector3(0, 230);
    }

    private void UpgradeCarGuide()
    {
        // Merging cars ends this step, so the CombieNewCar event is hooked to AfterUpgradeCar.
        EventManager.Add("CombieNewCar", AfterUpgradeCar);

        // BG stops catching raycasts so the player can drag cars on the seats beneath, and
        // clickArea is hidden because this step is not a click.
        BG.raycastTarget = false;

        masks.SetActive(true);

        clickArea.gameObject.SetActive(false);

        //ЕуЛіХфЖдКЯГЩ
        dialogText.text = SingletonBase<LanguageData>.Instance.GetText("DragCar");
        dialogText.transform.localPosition = new Vector3(0, -390);

        Vector3 startPos = Vector3.zero;
        Vector3 endPost = Vector3.zero;
        List<SeatItem> items = SeatPanel.Instance.seatItemList;
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].hasCar())
            {
                // The first seat with a car sets startPos; every later one overwrites endPost, so
                // the finger runs from the first to the last occupied seat, both 50 units low. A
                // seat at exactly the world origin counts as unset, and with only one car endPost
                // stays zero.
                if (startPos == Vector3.zero)
                {
                    startPos = items[i].transform.position;
                    startPos.y -= 50;
                }
                else
                {
                    endPost = items[i].transform.position;
                    endPost.y -= 50;
                }
            }
        }

        finger.localEulerAngles = Vector3.zero;
        finger.DOKill();
        finger.position = startPos;
        finger.DOMove(endPost, 0.5f).SetLoops(-1, LoopType.Yoyo);

        // Fallback: the step completes after 10 seconds even without a merge.
        Invoke("AfterUpgradeCar", 10);
    }

    private void AfterUpgradeCar()
    {
        // Both the event and the 10-second Invoke reach here, so this flag check makes the later
        // call do nothing.
        if (SingletonBase<PlayerData>.Instance.IsFinshGuide)
            return;

        UIManager.Instance.HideGuidePanel();
        SingletonBase<PlayerData>.Instance.IsFinshGuide = true;
        // Step 4 makes CheckGuide return false from now on.
        SingletonBase<PlayerData>.Instance.GuideStep = 4;
        SingletonBase<PlayerData>.Instance.SaveData();

        masks.SetActive(false);

        CollectInfoEvent.SendEvent(CollectEventType.Guide, "GuideStep", "FirstTimeMergeCar");
    }


    public void CharactorGuide()
    {
        if (SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide)
            return;

        UIManager.Instance.ShowPanel(PanelType.GuidePanel);

        // Together with charactorStep 1 this routes the next clickArea press to the character
        // branch of ClickAreaNext.
        isCharactorGuide = true;

        BG.raycastTarget = true;

        dialogText.text = SingletonBase<LanguageData>.Instance.GetText("Select_R");
        GameObject charactorButton = GameObject.Find("Canvas/UI/MainPanel/TopContainer/BtnCharactor");

        CloneGameObject(charactorButton.transform);

        finger.DOKill();
        finger.position = charactorButton.transform.position + new Vector3(-150, 0);
        finger.localEulerAngles = new Vector3(0, 0, -90);
        // Finger sits 150 units left of the button, rotated -90 to point right, and slides 50
        // units along its local X.
        finger.DOLocalMoveX(50, 0.5f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);

        dialogText.transform.position = charactorButton.transform.position + new Vector3(-200, -100);

        charactorStep = 1;

        CollectInfoEvent.SendEvent(CollectEventType.Guide, "GuideStep", "CharactorGuide");
    }


    public void ShowSelectCharactor()
    {
        if (SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide)
            return;

        //ЧхПеЩњГЩЕФЖЋЮї
        for (int i = cloneContainer.childCount - 1; i >= 0; i--)
        {
            Destroy(cloneContainer.GetChild(i).gameObject);
        }

        UIManager.Instance.ShowPanel(PanelType.GuidePanel);

        Vector3 pos1 = Vector3.zero;
        // The hint moves between world points (200,0,0) and the origin, not relative to any
        // button.
        Vector3 pos2 = pos1 + new Vector3(200, 0);

        finger.localEulerAngles = Vector3.zero;
        finger.DOKill();
        finger.position = pos2;
        finger.DOMove(pos1, 0.5f).SetLoops(-1, LoopType.Yoyo);

        BG.raycastTarget = false;
        clickArea.gameObject.SetActive(false);
        mask2.SetActive(true);
        dialogText.text = SingletonBase<LanguageData>.Instance.GetText("Change_R");
        dialogText.transform.position = new Vector3(0, -155);

        CollectInfoEvent.SendEvent(CollectEventType.Guide, "GuideStep", "CharactorSelectGuide");

        charactorStep = 3;
        // Selection finishes after 10 seconds; FinishCharactorGuide is public, so it can also be
        // called earlier, and its flag check stops a second run.
        Invoke("FinishCharactorGuide", 10);
    }

    public void FinishCharactorGuide()
    {
        if (SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide)
            return;
        UIManager.Instance.HideGuidePanel();
        SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide = true;
        SingletonBase<PlayerData>.Instance.SaveData();
        isCharactorGuide = false;
    }

    public bool isCharactorGuide;


    public bool isDistanceGameGuide;
    public void DistanceGameGuide()
    {
        if (SingletonBase<PlayerData>.Instance.IsDistaneGameGuide)
            return;

        UIManager.Instance.ShowPanel(PanelType.GuidePanel);
        mask2.SetActive(false);
        masks.SetActive(false);
        isDistanceGameGuide = true;
        BG.raycastTarget = true;
        // A DistanceGameTpye of A shows Select_Distance; any other value shows Select_Reward.
        string key = BuildSetting.Instance.DistanceGameTpye == TestType.A ? "Select_Distance" : "Select_Reward";
        dialogText.text = SingletonBase<LanguageData>.Instance.GetText(key);
        GameObject distanceGameButton = GameObject.Find("Canvas/UI/MainPanel/BtnContainer/BtnDistance");

        CloneGameObject(distanceGameButton.transform);

        finger.DOKill();
        finger.position = distanceGameButton.transform.position + new Vector3(0, -140);
        finger.DOMoveY(50, 0.5f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        finger.localEulerAngles = Vector3.zero;

        dialogText.transform.position = distanceGameButton.transform.position + new Vector3(200, -250);
        CollectInfoEvent.SendEvent(CollectEventType.Guide, "GuideStep", "DistanceGameGuide");
    }


    /// <summary>
    /// 1 while pointing at the character button, 2 after ClickAreaNext opens it, 3 during the
    /// selection hint.
    /// </summary>
    public int charactorStep = 1;
    public void StartGameGuide()
    {
        // Only levels 0 to 4 get an entry hint; the switch below picks a text per level, and a
        // negative level leaves the previous text in place.
        if (SingletonBase<PlayerData>.Instance.GameLevel >= 5)
        {
            return;
        }

        // Tells ClickAreaNext to open the level with LevelOnClick(true).
        isEnterGuide = true;

        UIManager.Instance.ShowPanel(PanelType.GuidePanel);
        BG.raycastTarget = true;
        GameObject enterGameButton = GameObject.Find("Canvas/UI/MainPanel/BtnContainer/BtnLevel");

        CloneGameObject(enterGameButton.transform);

        finger.DOKill();
        finger.position = enterGameButton.transform.position + new Vector3(0, -140);
        finger.DOMoveY(50, 0.5f).SetRelative(true).SetLoops(-1, LoopType.Yoyo);
        finger.localEulerAngles = Vector3.zero;

        dialogText.transform.position = enterGameButton.transform.position + new Vector3(-50, -230);
        switch (SingletonBase<PlayerData>.Instance.GameLevel)
        {
            case 0://level1
                dialogText.text = SingletonBase<LanguageData>.Instance.GetText("ClickGame");
                break;
            case 1://level2
                dialogText.text = SingletonBase<LanguageData>.Instance.GetText("EnterGuide1");
                break;
            case 2://level3
                dialogText.text = SingletonBase<LanguageData>.Instance.GetText("EnterGuide2");
                break;
            case 3://level4
                dialogText.text = SingletonBase<LanguageData>.Instance.GetText("EnterGuide3");
                break;
            case 4://level5
                dialogText.text = SingletonBase<LanguageData>.Instance.GetText("EnterGuide4");
                break;
        }
    }

    public void ClickAreaNext()
    {
        // Stops the finger loop before whichever action runs.
        finger.DOKill();
        // This check stands apart from the chain below, so on the same click the character,
        // distance and step branches are still evaluated.
        if (isEnterGuide)
        {
            isEnterGuide = false;
            MainPanel.Instance.LevelOnClick(true);
        }
        if (isCharactorGuide && charactorStep == 1)
        {
            UIManager.Instance.HideGuidePanel();
            charactorStep = 2;
            MainPanel.Instance.CharactorOnClick();
        }
        else if (isDistanceGameGuide)
        {
            UIManager.Instance.HideGuidePanel();
            MainPanel.Instance.DistanceGameOnClick();

            // The distance guide is marked done only once its button has been pressed through the
            // overlay, and saved straight away.
            SingletonBase<PlayerData>.Instance.IsDistaneGameGuide = true;
            SingletonBase<PlayerData>.Instance.SaveData();
        }
        else
        {
            switch (SingletonBase<PlayerData>.Instance.GuideStep)
            {
                case 1:
                    // Step 1 advances to 2 but does not call CheckGuide here, so the buy-car hint
                    // waits for another caller.
                    MainPanel.Instance.LevelOnClick(true);
                    SingletonBase<PlayerData>.Instance.GuideStep = 2;
                    CollectInfoEvent.SendEvent(CollectEventType.Guide, "GuideStep", "StartGame");
                    break;
                case 2:
                    MainPanel.Instance.CarOnClick(false);
                    SingletonBase<PlayerData>.Instance.GuideStep = 3;
                    // CheckGuide right away builds the step 3 drag hint, replacing the buy-car
                    // clone.
                    CheckGuide();
                    CollectInfoEvent.SendEvent(CollectEventType.Guide, "GuideStep", "FirstTimeBuyCar");
                    break;
            }
        }
    }

    private bool isEnterGuide;
}

/*
 * Runs the screen where the player picks a car and a character. Each choice is shown as a
 * horizontally scrolling list of pooled items. Init sets the static Instance used by the drag
 * handlers, builds both lists and fills their info. Show scrolls each list to the current choice,
 * or to the first character ready to unlock. Ending a drag snaps the list to the item nearest
 * world x 0 through SetShow...ByIndex, which tweens the ScrollRect and refreshes the info text and
 * buttons. Unlocks write back to PlayerData.CharactorList, through ad counts or a video callback,
 * and then select the character.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using PathologicalGames;

public class CarSelectPanel : BasePanel
{
    public static CarSelectPanel Instance;

    public List<CarSelectCharactorItem> charactorItemList = new List<CarSelectCharactorItem>();

    public Transform charactorItemContainer;

    /// <summary>
    /// curSelectCharactorId is the character centred in the list, and curShowCharactorId is the
    /// character the player is actually using; both are 1-based.
    /// </summary>
    public int curSelectCharactorId = 1;
    public int curShowCharactorId = 1;

    //car
    public List<CarSelectCarItem> carItemList = new List<CarSelectCarItem>();

    public Transform carItemContainer;
    public ScrollRect carScrollRect;
    public ScrollRect charactorScrollRect;

    public TextMeshProUGUI carLvTxt;
    public TextMeshProUGUI carNameTxt;
    public TextMeshProUGUI unlockTxt;
    public TextMeshProUGUI carControlTxt;
    public TextMeshProUGUI carSpeedTxt;
    public TextMeshProUGUI carTipTxt;
    public GameObject curCarUseTipsGO;
    public GameObject selectCarBtnGO;
    public GameObject graySelectCarBtnGO;
    public GameObject carSelectPart;
    public GameObject charactorSelectPart;
    public GameObject unlockCarTip;

    public GameObject charactorSelectBtn;
    public GameObject charactorUseBtn;
    public GameObject charactorBuyBtn;

    public GameObject redPoint;

    public Image btnIcon;
    public TextMeshProUGUI btnText;

    public TextMeshProUGUI charactorAttributeTxt;
    public GameObject attributeTip;

    /// <summary>
    /// curCarId mirrors PlayerData.CurGameCarId, and curShowCarId is the car centred in the list.
    /// </summary>
    public int curCarId = 1;
    public int curShowCarId = 1;

    private SpawnPool uiPool;

    private bool isFirstShowCar = true;

    /// <summary>
    /// These values are in UI units. Items sit itemLen apart, the first is offset by initX (half of
    /// rectWidth) so it can be centred, and rectWidth is the viewport width used to normalise
    /// scroll targets.
    /// </summary>
    private float itemLen = 300f;
    private float initX = 360f;

    private float rectWidth = 720f;

    private bool isRedPoint = false;

    /// <summary>
    /// Character items are spaced 320 apart, wider than the 300 used for cars.
    /// </summary>
    private int charactorLen = 320;

    /// <summary>
    /// This counts ad load failures during one showing of the panel. Show resets it, and
    /// VideoCallback uses it to grant the unlock after repeated failures.
    /// </summary>
    private int adCount = 0;

    public override void Init()
    {
        // Instance is set before anything else because CarScrollRect, CharactorScrollRect and the
        // item callbacks reach the panel through it.
        Instance = this;

        base.Init();

        //邦定事件
        PlayerData.Instance.CoinChange += CoinChange;
        PlayerData.Instance.JewelChange += JewelChange;

        uiPool = PoolManager.Pools["UIPool"];

        PlayerInfoParam pip = PlayerData.Instance.GetPlayerInfo();

        // Both lists must be built before the info and red-point calls below, because those loop
        // over carItemList and charactorItemList.
        InitCar();
        InitCharactor();

        //设置数据
        SetShowCarInfo();
        SetShowCharactorInfo();
        CheskRedPoint();

        carControlTxt.fontSize = BuildSetting.Instance.languageType == LanguageType.Chinese ? 35 : 30;
        carSpeedTxt.fontSize  = BuildSetting.Instance.languageType == LanguageType.Chinese ? 35 : 30;
        carTipTxt.fontSize  = BuildSetting.Instance.languageType == LanguageType.Chinese ? 35 : 25;
    }

    public override void Show()
    {
        base.Show();
        // The failure counter starts again on each opening, so failures from an earlier visit
        // don't count.
        adCount = 0;
        int gameCarId = SingletonBase<PlayerData>.Instance.CurGameCarId;
        SetShowCarByIndex(gameCarId - 1);

        // After the character guide is done, a pending unlock takes priority: the list scrolls to
        // the first character with a red point. If none is found, it falls back to the current
        // character.
        if (SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide && CheskRedPoint() == true)
        {
            //显示第一个有rededPoint的child
            int index = SingletonBase<PlayerData>.Instance.CurCharactorId - 1;
            for (int i = 0; i < charactorItemList.Count; i++)
            {
                if (charactorItemList[i].CheskShowRedPoint() == true)
                {
                    index = i;
                    break;
                }
            }

            SetShowCharactorByIndex(index);
        }
        else
        {
            int charactorId = SingletonBase<PlayerData>.Instance.CurCharactorId;
            SetShowCharactorByIndex(charactorId - 1);
        }
    }

    //===================================car==========================================


    #region 具体方法

    private void InitCar()
    {
        int rowCount = SingletonBase<CarData>.Instance.GetDataRow();
        // Car ids run from 1 to the row count of CarData, and each item is placed at initX +
        // (id-1)*300, for example x 360, 660, 960.
        for (int i = 1; i <= rowCount; i++)
        {
            Transform item = uiPool.Spawn("CarSelectCarItem");
            item.SetParent(carItemContainer);
            item.gameObject.SetActive(true);
            item.localPosition = new Vector3(initX + (i-1) * itemLen, 0, 0);

            CarSelectCarItem carItem = item.GetComponent<CarSelectCarItem>();
            carItem.SetData(i);

            carItemList.Add(carItem);
        }

        RectTransform rectTransform = carItemContainer.GetComponent<RectTransform>();
        Vector2 size = rectTransform.sizeDelta;
        // Width = (n - 1) * 300 + 720; with 10 cars that is 3420, leaving room so the last item
        // can also be centred.
        rectTransform.sizeDelta = new Vector2((rowCount - 1) * itemLen + 2 * initX, size.y);
    }

    public void CarScrollRectDragEnd()
    {
        int curIndex = 0;
        float curDistance = float.MaxValue;
        //感应最近的物体
        for (int i = 0; i < carItemList.Count; i++)
        {
            // This uses world-space x, so the nearest item is the one closest to world x 0, taken
            // as the viewport centre.
            float dis = Mathf.Abs(carItemList[i].transform.position.x);

            if (dis < curDistance)
            {
                curDistance = dis;
                curIndex = i;
            }
        }

        //自动对齐到指定物体
        SetShowCarByIndex(curIndex);
    }

    private void SetShowCarByIndex(int index)
    {
        // For example, index 3 gives targetX -900, which becomes a normalised target of 900 /
        // (content width - 720).
        float targetX = -itemLen * index;

        Vector2 size = carItemContainer.GetComponent<RectTransform>().sizeDelta;

        // Normalized scroll target = index * itemLen / (content width - viewport width). With 10
        // cars: index 9 gives 2700 / (3420 - 720) = 1.
        float endValue = Mathf.Abs(targetX) / (size.x - rectWidth);

        // The tween runs on a local copy and writes it into the ScrollRect on each update, so
        // dragging again mid-tween is overwritten until the 0.2s tween ends.
        float curPos = carScrollRect.horizontalNormalizedPosition;
        //滑动至指定物体
        DOTween.To(() => curPos, x => curPos = x, endValue, 0.2f).OnUpdate(() =>
        {
            carScrollRect.horizontalNormalizedPosition = curPos;
        });

        // curShowCarId is set without waiting for the tween, so the info refreshes right away.
        curShowCarId = index + 1;

        SetShowCarInfo();
    }

    public void SetShowCarInfo()
    {
        //刷新显示数据
        carLvTxt.text = "lv" + curShowCarId;

        // string.Format fills the localized text with the car's level values and a percent sign is
        // appended. Car 3 gives 15 for control and 6 for speed.
        string text = SingletonBase<LanguageData>.Instance.GetText("CarOperate") + "%";
        carControlTxt.text = string.Format(text, curShowCarId * 5);

        text = SingletonBase<LanguageData>.Instance.GetText("AddSpeed") + "%";
        carSpeedTxt.text = string.Format(text, curShowCarId * 2);

        string name = SingletonBase<CarData>.Instance.GetName(curShowCarId.ToString());
        carNameTxt.text = SingletonBase<LanguageData>.Instance.GetText(name);

        // The current car is read again here, so a selection made in SelectCarOnClick shows up on
        // the next refresh.
        curCarId = SingletonBase<PlayerData>.Instance.CurGameCarId;

        bool isSelect = curShowCarId == curCarId;

        curCarUseTipsGO.SetActive(isSelect);
        selectCarBtnGO.SetActive(!isSelect);
        graySelectCarBtnGO.SetActive(isSelect);

        //带上锁的车子  置灰
        if (curShowCarId > SingletonBase<PlayerData>.Instance.MaxCarId)
        {
            graySelectCarBtnGO.SetActive(true);
        }

        unlockCarTip.SetActive(curShowCarId > SingletonBase<PlayerData>.Instance.MaxCarId);

        //小物体
        for (int i = 0; i < carItemList.Count; i++)
        {
            // Each tile re-reads its lock state before the centred one is enlarged.
            carItemList[i].RefreshData();

            if(carItemList[i].carId == curShowCarId)
            {
                carItemList[i].SetSelect(true);
            }
            else
            {
                carItemList[i].SetSelect(false);
            }
        }
    }

    #endregion

    //=============================================charactor======================================================

    #region 具体方法

    private void InitCharactor()
    {
        int rowCount = SingletonBase<PlayerData>.Instance.CharactorList.Length;

        // When ad icons are off, only the first two characters are listed, so characters after
        // index 1 can't be reached in that build.
        if(!BuildSetting.Instance.IsShowAdIcon)
        { 
            rowCount = 2;
        }

        for (int i = 1; i <= rowCount; i++)
        {
            Transform item = uiPool.Spawn("CarSelectCharactorItem");
            item.SetParent(charactorItemContainer);
            item.gameObject.SetActive(true);
            item.localPosition = new Vector3(initX + (i - 1) * charactorLen, 0, 0);

            CarSelectCharactorItem charactorItem = item.GetComponent<CarSelectCharactorItem>();
            charactorItem.SetData(i);

            charactorItemList.Add(charactorItem);
        }

        RectTransform rectTransform = charactorItemContainer.GetComponent<RectTransform>();
        Vector2 size = rectTransform.sizeDelta;
        // The width follows the same rule as the car list but uses 320 spacing: for example, 6
        // characters give 5*320 + 720 = 2320.
        rectTransform.sizeDelta = new Vector2((rowCount - 1) * charactorLen + 2 * 360, size.y);
    }

    public void CharactoerScrollRectDragEnd()
    {
        int curIndex = 0;
        float curDistance = float.MaxValue;
        //感应最近的物体
        for (int i = 0; i < charactorItemList.Count; i++)
        {
            float dis = Mathf.Abs(charactorItemList[i].transform.position.x);

            if (dis < curDistance)
            {
                curDistance = dis;
                curIndex = i;
            }
        }

        //自动对齐到指定物体
        SetShowCharactorByIndex(curIndex);
    }

    private void SetShowCharactorByIndex(int index)
    {
        float targetX = -charactorLen * index;

        Vector2 size = charactorItemContainer.GetComponent<RectTransform>().sizeDelta;

        // Because the extra width cancels the viewport, the target is index/(count-1); with 6
        // characters, index 2 gives 640/1600 = 0.4.
        float endValue = Mathf.Abs(targetX) / (size.x - rectWidth);

        float curPos = charactorScrollRect.horizontalNormalizedPosition;
        //滑动至指定物体
        DOTween.To(() => curPos, x => curPos = x, endValue, 0.2f).OnUpdate(() =>
        {
            charactorScrollRect.horizontalNormalizedPosition = curPos;
        });

        // Centring an item only changes curSelectCharactorId; the character in use changes only in
        // SelectCharactorOnClick.
        curSelectCharactorId = index + 1;

        SetShowCharactorInfo();
    }

    public void SetShowCharactorInfo()
    {
        //刷新显示数据
        int[] charactorList = SingletonBase<PlayerData>.Instance.CharactorList;

        curShowCharactorId = SingletonBase<PlayerData>.Instance.CurCharactorId;

        // isSelect means the centred character is the one in use, and it decides between the
        // Select and In-use buttons for unlocked characters.
        bool isSelect = curSelectCharactorId == curShowCharactorId;

        //刷新属性描述
        charactorAttributeTxt.text = LanguageData.Instance.GetText(RoleData.Instance.GetAttribute(curSelectCharactorId));

        //如果没解锁显示get
        if (charactorList[curSelectCharactorId - 1] == 0)
        {
            // Locked characters get the buy button, set first to a default state (icon shown,
            // label shifted 35 right, interactable) that each unlock type below adjusts.
            charactorBuyBtn.SetActive(true);
            charactorSelectBtn.SetActive(false);
            charactorUseBtn.SetActive(false);

            unlockTxt.text = LanguageData.Instance.GetText(RoleData.Instance.GetDesc(curSelectCharactorId));
            btnIcon.gameObject.SetActive(true);
            btnText.transform.localPosition = new Vector3(35, 3, 0);
            charactorBuyBtn.GetComponent<Button>().interactable = true;

            string type = RoleData.Instance.GetType(curSelectCharactorId);

            //广告
            if (type == "1")
            {
                btnIcon.gameObject.SetActive(false);
                btnText.transform.localPosition = new Vector3(0, 3, 0);
                btnText.text = LanguageData.Instance.GetText("Lock");

                int curAdCount = SingletonBase<PlayerData>.Instance.AdCount;

                unlockTxt.text = LanguageData.Instance.GetText(RoleData.Instance.GetDesc(curSelectCharactorId)) + "(" + curAdCount + "/" + (int)RoleData.Instance.GetNum(curSelectCharactorId) + ")";

                if (curAdCount < (int)RoleData.Instance.GetNum(curSelectCharactorId))
                {
                    charactorBuyBtn.GetComponent<Button>().interactable = false;
                }
            }
            else if (type == "2")//视频广告
            {
                btnIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "video");

                // Without ad icons, the video unlock is labelled as a reward with a money icon and
                // no description.
                if(BuildSetting.Instance.IsShowAdIcon)
                {
                    btnText.text = LanguageData.Instance.GetText("Video");
                }
                else
                {
                    btnText.text = LanguageData.Instance.GetText("GetReward1");

                    unlockTxt.text = "";

                    btnIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "money");
                }
            }
            else if (type == "3")//签到获得
            {
                btnIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon_sign");
                btnText.text = LanguageData.Instance.GetText("SignUnlock");
                // Sign-in unlocks hide the buy button, so the character can't be unlocked from
                // this panel.
                charactorBuyBtn.SetActive(false);
            }

            unlockTxt.transform.gameObject.SetActive(true);

            // The item list is indexed by id - 1, which assumes item i holds character i + 1 as
            // InitCharactor creates it.
            redPoint.SetActive(charactorItemList[curSelectCharactorId - 1].CheskShowRedPoint());

            attributeTip.SetActive(true);
        }
        else
        {
            charactorBuyBtn.SetActive(false);
            // For an unlocked character, the select button shows if it isn't in use, and otherwise
            // the in-use button and the "curUse" text show.
            charactorSelectBtn.SetActive(!isSelect);
            charactorUseBtn.SetActive(isSelect);
            unlockTxt.transform.gameObject.SetActive(isSelect);
            unlockTxt.text = LanguageData.Instance.GetText("curUse");
            attributeTip.SetActive(false);
        }

        //小物体
        for (int i = 0; i < charactorItemList.Count; i++)
        {
            charactorItemList[i].RefreshData();

            if (charactorItemList[i].charactorId == curSelectCharactorId)
            {
                charactorItemList[i].SetSelect(true);
            }
            else
            {
                charactorItemList[i].SetSelect(false);
            }
        }
    }

    #endregion

    private bool CheskRedPoint()
    {
        // Each item is checked with no early exit, so every item's own red point is also updated.
        // The panel-level red point in RedPointMgr is added or removed to match.
        isRedPoint = false;

        for (int i = 0; i < charactorItemList.Count; i++)
        {
            if(charactorItemList[i].CheskShowRedPoint() == true)
            {
                isRedPoint = true;
            }
        }

        if(isRedPoint)
        {
            RedPointMgr.Instance.AddRedPoint(PanelType.CarSelectPanel);
        }
        else
        {
            RedPointMgr.Instance.RemoveRedPoint(PanelType.CarSelectPanel);
        }

        return isRedPoint;
    }

    private void CoinChange(decimal coin)
    {
        // Currency changes re-run the red-point check so the marker on the panel entry stays
        // current.
        CheskRedPoint();
    }

    private void JewelChange(int jewel)
    {
        CheskRedPoint();
    }

    public void CloseClick()
    {
        // Closing re-enables this panel's transition tween, which SceneOnclick turns off.
        transform.GetComponent<UIPanelTween>().TweenEnabled = true;
        UIManager.Instance.ShowPanel(PanelType.MainPanel);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }

    public void SelectCarOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        // Locked cars are refused with a tip and the selection is left unchanged.
        if(curShowCarId > SingletonBase<PlayerData>.Instance.MaxCarId)
        {
            TipsPanel.Instance.ShowTips(LanguageData.Instance.GetText("BikeLock"));
            return;
        }

        // The choice is saved first so SetShowCarInfo reads it back and shows the car as in use
        // before the panel hides.
        SingletonBase<PlayerData>.Instance.CurGameCarId = curShowCarId;

        SetShowCarInfo();

        UIManager.Instance.HidePanel();
    }

    public void CarSelectPartOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        carSelectPart.SetActive(true);
        charactorSelectPart.SetActive(false);
    }

    public void charactorSelectPartOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        carSelectPart.SetActive(false);
        charactorSelectPart.SetActive(true);
    }

    public void SceneOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // Both panel tweens are turned off before switching, so the switch to the scene panel
        // happens without the panels' transition animations.
        SelectScenePanel.Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = false;
        transform.GetComponent<UIPanelTween>().TweenEnabled = false;
        UIManager.Instance.ShowPanel(PanelType.SelectScenePanel);
    }

    public void SelectCharactorOnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        SingletonBase<PlayerData>.Instance.CurCharactorId = curSelectCharactorId;
        // SetShow runs the chosen character's animation before the panel hides.
        charactorItemList[curSelectCharactorId - 1].SetShow();
        SetShowCharactorInfo();
        UIManager.Instance.HidePanel();
    }

    public void BuyCharactorOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);

        string type = RoleData.Instance.GetType(curSelectCharactorId);

        int[] charactorList = SingletonBase<PlayerData>.Instance.CharactorList;

        if(type == "1")
        {
            // The ad count is checked again here even though the button is disabled below the
            // requirement.
            decimal needCount = RoleData.Instance.GetNum(curSelectCharactorId);

            //满足条件解锁
            if(SingletonBase<PlayerData>.Instance.AdCount >= needCount)
            {
                SingletonBase<PlayerData>.Instance.isUnlock = true;

                // CharactorList is changed in place and assigned back through the property, so
                // PlayerData's setter sees the new state.
                charactorList[curSelectCharactorId - 1] = 1;

                SingletonBase<PlayerData>.Instance.CharactorList = charactorList;

                SetShowCharactorInfo();

                CollectInfoEvent.SendEvent(CollectEventType.RoleUnlock, "RoleId", curSelectCharactorId.ToString());

                // Unlocking also makes the character current and closes the panel, through
                // SelectCharactorOnClick.
                SelectCharactorOnClick();
            }
        }
        else if(type == "2")
        {
            // Only type "2" plays an ad; other types do nothing here.
            AdManager.Instance.PlayerAD(AdType.UnlockCharactor, VideoCallback);
        }
    }

    //看广告解锁回调
    private void VideoCallback(bool result,bool isLoadFail)
    {
        if (result)
        {
            SingletonBase<PlayerData>.Instance.isUnlock = true;

            int[] charactorList = SingletonBase<PlayerData>.Instance.CharactorList;

            // curSelectCharactorId is read when the callback runs, not when the ad started, so it
            // unlocks whichever character is centred at that moment.
            charactorList[curSelectCharactorId - 1] = 1;

            SingletonBase<PlayerData>.Instance.CharactorList = charactorList;

            SetShowCharactorInfo();

            CollectInfoEvent.SendEvent(CollectEventType.RoleUnlock, "RoleId", curSelectCharactorId.ToString());

            SelectCharactorOnClick();
        }
        else
        {
            if (isLoadFail)
            {
                adCount++;

                // After a second load failure in the same showing, the counter resets and the
                // method calls itself with success, granting the unlock without an ad. A first
                // failure, or a refusal without a load failure, does nothing.
                if (adCount > 1)
                {
                    adCount = 0;

                    VideoCallback(true, true);
                }
            }
        }
    }
}

/*
 * Shows two kinds of on-screen messages: a short text that floats up and hides itself, and a hint
 * card built by id from table data, whose icon, text and lines slide in before the card shrinks
 * away. Awake sets the static Instance so other code can reach the panel. MarkShowHintId stores an
 * id that a later CheckShowHint shows once and then clears.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using System.Globalization;

public class TipsPanel : BasePanel
{
    public static TipsPanel Instance;

    public Transform tipsItemTransform;//晃动提示相关
    public TextMeshProUGUI tipsTxt;

    public Transform hintTransform;//提示相关
    public Transform lineTran1;
    public Transform lineTran2;
    public Transform lineTran3;
    public TextMeshProUGUI hintText;
    public Image hintImg;
    /// <summary>
    /// Guards ShowTips so a message arriving while one is still floating is dropped, not queued; it
    /// is cleared only in the tween's OnComplete.
    /// </summary>
    private bool isShow;

    void Awake()
    {
        Instance = this;
        
        
        tipsItemTransform.gameObject.SetActive(false);
        isShow = false;
    }

    //晃动提示--------------------------------------
    public void ShowTips(string tipsStr)
    {
        if (isShow)
        {
            return;
        }

        isShow = true;
        tipsItemTransform.DOKill();
        tipsItemTransform.localPosition = Vector3.zero;
        tipsItemTransform.gameObject.SetActive(true);
        tipsTxt.text = tipsStr;
        // Floats the item 300 units up over 2 seconds, then hides it and allows the next message.
        tipsItemTransform.DOLocalMove(new Vector3(0, 300, 0), 2f).OnComplete(() =>
        {
            tipsItemTransform.gameObject.SetActive(false);
            isShow = false;
        });
    }

    //提示框提示----------------------------------
    public void CheckShowHint()
    {
        // Only positive ids are shown; 0 or the -1 default do nothing, and the id is reset either
        // way so it shows once.
        if (showId > 0)
        {
            ShowHintTips(showId);
        }

        showId = -1;
    }

    public void MarkShowHintId(int id)
    {
        showId = id;
    }
    private int showId=-1;
    public void ShowHintTips(int id)
    {
        
        hintTransform.gameObject.SetActive(true);
        // Restores full scale, since the closing tween leaves the Y scale at 0.
        hintTransform.localScale=Vector3.one;
        string icon = HintData.Instance.Get_icon(id);
        hintImg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas,icon);
        hintImg.SetNativeSize();
        // With the invariant culture a value like "1.5" parses the same under any system locale;
        // malformed text throws here.
        float scale = float.Parse(HintData.Instance.Get_scale(id), CultureInfo.InvariantCulture);
        hintImg.transform.localScale = new Vector3(scale, scale, scale);
        string langID = HintData.Instance.Get_text(id);
        hintText.text = LanguageData.Instance.GetText(langID);
        hintText.fontSize = BuildSetting.Instance.languageType ==  LanguageType.English ? 60 : 40;

        lineTran3.localPosition = new Vector3(-526, 80, 0);
        lineTran3.DOLocalMove(new Vector3(170, 80, 0), 0.2f).SetEase(Ease.OutCubic).SetDelay(0.3f);
        lineTran2.localPosition = new Vector3(-526, -68, 0);
        lineTran2.DOLocalMove(new Vector3(185, -68, 0), 0.2f).SetEase(Ease.OutCubic).SetDelay(0.4f);
        lineTran1.localPosition = new Vector3(-526, -30, 0);
        lineTran1.DOLocalMove(new Vector3(-190, -30, 0), 0.2f).SetEase(Ease.OutCubic).SetDelay(0.5f);

        hintText.transform.localPosition = new Vector3(-418, 20, 0);
        hintText.transform.DOLocalMove(new Vector3(-200, 20, 0), 0.2f).SetEase(Ease.OutCubic).SetDelay(0.1f);
        hintImg.transform.localPosition = new Vector3(416, 0, 0);
        hintImg.transform.DOLocalMove(new Vector3(156, 0, 0), 0.2f).SetEase(Ease.OutCubic).SetDelay(0.2f);

        //3秒后自动关闭
        var seq=DOTween.Sequence();
        // After 3 seconds the card's height shrinks to 0 over 0.4 s.
        seq.AppendInterval(3);
        seq.Append(hintTransform.DOScaleY(0, 0.4f));

       
        // Ids 2 and 3 skip the MainPanel.ShowCoinPs call.
        if(id!=2 && id!=3)
        {
            MainPanel.Instance.ShowCoinPs();

        }
        
    }
}

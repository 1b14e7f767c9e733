/*
 * Drives one seat that shows a car and pays out coins on a timer. Init fetches the UI pool and
 * subscribes to speed-change events; it must run before any payout, because EarnCoin spawns from
 * that pool. SetData stores the seat's parameters and redraws. The owner must then call OnUpdate
 * every frame, which counts m_earnTime down. When it expires, the seat plays a wobble, adds coins
 * to PlayerData and spawns a floating EarnItem. Both the refresh and the speed-change handler
 * derive the payout interval from the car's gold interval.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

using TMPro;
public class SeatItem : MonoBehaviour
{
	public Image carImage;

    public GameObject carLevel;

    public GameObject tipImage;

    public TextMeshProUGUI levelText;

    /// <summary>
    /// A carId above zero means the seat is occupied; ShowCellTip also reads its boxId.
    /// </summary>
    private SeatParam seatParam;

    private float earnInterval; //收益时间间隔 秒

    /// <summary>
    /// Seconds left until the next payout.
    /// </summary>
    private float m_earnTime;

    private SpawnPool uiPool;

    /// <summary>
    /// Keeps the pop tween so that a later refresh can kill it before starting another.
    /// </summary>
    private Tweener twn;

    /// <summary>
    /// Gates OnUpdate; it is true only after a refresh that found a car in the seat.
    /// </summary>
    private bool isShow = false;


    public void Init(){
		uiPool = PoolManager.Pools["UIPool"];
        SingletonBase<PlayerData>.Instance.EarnCoinSpeedChange += EarnCoinSpeedChange;
	}

    public bool hasCar(){
        return seatParam.carId > 0;
    }

    public void SetData(SeatParam seatParam)
    {
        this.seatParam = seatParam;
        RefreshData();
    }

    public void ChangeCarId(bool isShowTween = false)
    {
        // The event fires before the refresh, so listeners see it even when the seat has just been
        // emptied.
        EventManager.Trigger("EarnCoinSpeed");
        RefreshData(isShowTween);
    }

    private void RefreshData(bool isShowTween = false){
        isShow = false;
        carImage.gameObject.SetActive(seatParam.carId > 0);
        // The level badge follows the car image's visibility.
        carLevel.SetActive(carImage.gameObject.activeSelf);
        if (seatParam.carId > 0)
        {
	        carImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.CarAtlas, 
                    SingletonBase<CarData>.Instance.GetIcon(seatParam.carId));
            carImage.SetNativeSize();
            levelText.text = seatParam.carId.ToString();
            //获取生产时间
            earnInterval = SingletonBase<CarData>.Instance.GetGoldInterval(seatParam.carId) / 1000f;
            // A running speed bonus halves it, as EarnCoinSpeedChange does.
            if (SingletonBase<PlayerData>.Instance.EarnCoinSpeed != 0)
            {
                earnInterval /= 2;
            }
            // A random starting countdown staggers the first payouts across seats.
            m_earnTime = UnityEngine.Random.Range(0f, earnInterval);
            isShow = true;

            if (isShowTween)
            {
                twn.Kill();
                // Pops the image to 0.4 over 0.15 s, then snaps it to 0.33, the rest scale that
                // EarnCoin's wobble also ends on.
                twn = carImage.transform.DOScale(new Vector3(0.4f, 0.4f, 0.4f), 0.15f).OnComplete(() =>
                {
                    carImage.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
                });
            }
        }
        
        // Cars 25 and 26 sit 15 units higher; this runs even when the seat is empty.
        if(seatParam.carId == 25 || seatParam.carId == 26)
        {
            carImage.transform.localPosition = new Vector3(-85, -40, 0);
        }
        else
        {
            carImage.transform.localPosition = new Vector3(-85, -55, 0);
        }
    }

    //更改收益速度
    private void EarnCoinSpeedChange(float speed)
    {
        // 1 (no bonus) restores the base interval; any other value halves it, for example 4000 ms
        // gives 4 s, or 2 s when boosted.
        if (speed == 1)
        {
            earnInterval = SingletonBase<CarData>.Instance.GetGoldInterval(seatParam.carId) / 1000f;
        }
        else
        {
            earnInterval = SingletonBase<CarData>.Instance.GetGoldInterval(seatParam.carId) /1000f / 2;
            // Halving the remaining time keeps its progress in step with the new interval, for
            // example 3 s left becomes 1.5 s. The restore branch does not double it back.
            m_earnTime = m_earnTime / 2;
        }
    }


    public void OnUpdate(float deltaTime)
	{
		if (!isShow)
			return;
        
		m_earnTime -= deltaTime;

		if (m_earnTime <= 0)
		{
			// Resets to the full interval, so any overshoot from this frame is dropped.
			m_earnTime = earnInterval;
			EarnCoin();
		}
	}

	private void EarnCoin()
	{
        Sequence mySequence = DOTween.Sequence();
        // Five 0.1 s steps, 0.5 s in total, squash and stretch the image and end at the 0.33 rest
        // scale.
        mySequence.Append(carImage.transform.DOScale(new Vector3(0.33f, 0.35f, 0.33f), 0.1f));
        mySequence.Append(carImage.transform.DOScale(new Vector3(0.34f, 0.31f, 0.33f), 0.1f));
        mySequence.Append(carImage.transform.DOScale(new Vector3(0.33f, 0.34f, 0.33f), 0.1f));
        mySequence.Append(carImage.transform.DOScale(new Vector3(0.34f, 0.32f, 0.33f), 0.1f));
        mySequence.Append(carImage.transform.DOScale(new Vector3(0.33f, 0.33f, 0.33f), 0.1f));
        decimal earnPercent = SingletonBase<CarHelper>.Instance.GetEarnCoinPercent();
        // For example, an output of 100 times a percent of 1.2 credits 120 coins.
        decimal outputCoin = SingletonBase<CarData>.Instance.GetOutputGold(seatParam.carId) * earnPercent;
        SingletonBase<PlayerData>.Instance.Coin += outputCoin;
       
        // Coins are credited even while the seat is inactive; only the floating text is skipped.
        if (!gameObject.activeInHierarchy)
        {
	        return;
        }
        Transform earnTran = uiPool.Spawn("EarnItem", this.transform);
        earnTran.localScale = Vector3.one;
        earnTran.localPosition = Vector3.zero;
        earnTran.GetComponent<EarnItem>().Init(outputCoin);
    }

    public void SetActive(bool active)
    {
        // Passing true dims the car to half alpha; false restores it to full opacity.
        carImage.color = new Color(1, 1, 1, active ? .5f : 1);
    }

    public void ShowCellTip(int carId){
        // The tip shows only for the same car on a seat whose boxId is 0.
        tipImage.SetActive(carId == seatParam.carId && seatParam.boxId == 0);
    }

    public void HideCellTip(){
        if(tipImage.activeSelf){
            tipImage.SetActive(false);
        }
    }

}

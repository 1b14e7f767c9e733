/*
 * Runs the main idle screen. Init subscribes to PlayerData change events and EventManager
 * messages, pushes the current values through the same handlers to draw the coins, jewels, level,
 * bonuses and timers, and takes the time spent away off each stored countdown. Each timed feature
 * uses one countdown pattern: a Recover method, repeated once a second with InvokeRepeating,
 * lowers a PlayerData value, and the handler for that value's change event redraws its label and
 * starts or cancels the repeat at zero. The click handlers open panels, start ads whose callbacks
 * grant rewards, buy the best-value car or load GameScene in a chosen mode.
 */
using System;
using System.Collections;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Panel behind the main screen; Init must run before Show, because Init assigns Instance and hooks
/// up every handler that Show and the timers depend on.
/// </summary>
public class MainPanel : BasePanel {
	/// <summary>
	/// Assigned at the start of Init, so it stays null until then; DistanceBtnCallBack re-enters
	/// the panel through it.
	/// </summary>
	public static MainPanel Instance;

	public TextMeshProUGUI coinText;

	public TextMeshProUGUI speedText;

	public TextMeshProUGUI jewelText;

	public TextMeshProUGUI playerLevelText;

	public TextMeshProUGUI carText;

	public TextMeshProUGUI earnCoinSpeedText;

	public TextMeshProUGUI distanceTxt;

	public TextMeshProUGUI allSpeedTxt;

	public SeatPanel seatPanel;

	public Image carImage;

	public Image levelImage;

	public Transform distanceBtnLockTrans;

	public Transform distanceBtnLockTrans2;

	public Transform distanceBtnUnLockTrans;

	public Transform distanceBtnUnLockTrans2;

	public GameObject flyBoxGO;

	public GameObject tipGO;

	/// <summary>
	/// Scale pulse on the buy button; it is killed before each new purchase so fast taps restart
	/// the pulse instead of stacking it.
	/// </summary>
	private Tweener buyTwn;

	/// <summary>
	/// Car that CarOnClick buys, cached by MostEffectiveCarChange; it stays unchanged until the
	/// MostEffectiveCar event fires again.
	/// </summary>
	private int effectCarId;

	/// <summary>
	/// Price of effectCarId at the time it was cached; CarOnClick compares coins with this value
	/// and deducts it, without pricing the car again.
	/// </summary>
	private decimal effectCarCost;

	private bool isShowLeft;

	public GameObject shopFreePoint;

	public GameObject levelTip;

	public Text nameText;

	/// <summary>
	/// True while the flying box is shown; CheckFlyBox flips it every 50 seconds.
	/// </summary>
	private bool isFlyBox = false;

	public TextMeshProUGUI rotateTimeText;

	public TextMeshProUGUI rotateTipDesc;

	public GameObject rotateMask;

	public GameObject btnDelete;

	public GameObject ticketTimePart;

	public GameObject ticketCountPart;

	public GameObject timePart;

	public TextMeshProUGUI ticketTimeText;

	/// <summary>
	/// Speed multiplier times 100, so a multiplier of 1.5 is stored as 150; it is combined with
	/// EarnCoinPercent for the bonus label.
	/// </summary>
	private float earnCoinSpeed = 0f;

	/// <summary>
	/// Coin multiplier times 100, for example 1.2 becomes 120.
	/// </summary>
	private float EarnCoinPercent = 0f;

	public GameObject levelBtnPs;

	public GameObject rotateTipIcon1;

	public GameObject rotateTipIcon2;

	public TextMeshProUGUI deleteText;

	public TextMeshProUGUI distanceBtnText;

	public TextMeshProUGUI distanceBtnText2;

	public TextMeshProUGUI distanceLockText;

	public TextMeshProUGUI distanceLockText2;

	public TextMeshProUGUI distanceDescText;

	/// <summary>
	/// Set once the delayed check in Show finishes; guides start only when the auto-show panel
	/// opened nothing.
	/// </summary>
	private bool canShowGuide = false;

	public GameObject blackBG;

	public GameObject containerBtn;

	public GameObject btnContainer;

	public GameObject charactorBtn;

	public GameObject rotateTipBtn;

	public GameObject turnBtn;

	public GameObject exchangeBtn;

	public GameObject rankBtn;

	public GameObject buyBtn;

	public TextMeshProUGUI startBtnText;

	/// <summary>
	/// Whether the side button container is slid open.
	/// </summary>
	private bool isOn = false;

	/// <summary>
	/// Closed x position of containerBtn, captured in the first Show; opening slides to moveX +
	/// 150.
	/// </summary>
	private float moveX = 0f;

	public GameObject autoBtn;

	public GameObject autoMask;

	public TextMeshProUGUI autoTimeText;

	public TextMeshProUGUI onlineTimeTxt;

	public GameObject onlineTime;

	public GameObject onlineTip;

	public GameObject tipFinger;

	/// <summary>
	/// Set to 1 by GetCoinClick and 2 by GetJewelClick before the ad plays; VideoCallback reads it,
	/// so the most recent click decides the reward.
	/// </summary>
	private int rewardType = 0;

	/// <summary>
	/// Online time, in seconds, at which the next unclaimed reward is due; 0 means no unclaimed
	/// reward was found among the six entries.
	/// </summary>
	private int onlineRewardTime = 0;

	/// <summary>
	/// Blocks container clicks while a 0.5-second slide runs; it is first set in Show and reset in
	/// each slide's OnComplete.
	/// </summary>
	private bool canClickContainer = false;

	public override void Init() {
		// Set before anything else so that handlers fired during setup can already reach the panel
		// through Instance.
		Instance = this;
		base.Init();
		this.seatPanel.Init();
		SingletonBase<PlayerData>.Instance.CoinChange += this.CoinChange;
		SingletonBase<PlayerData>.Instance.JewelChange += this.JewelChange;
		SingletonBase<PlayerData>.Instance.EarnCoinPercentChange += this.EarnCoinPercentChange;
		SingletonBase<PlayerData>.Instance.EarnCoinSpeedChange += this.EarnCoinSpeedChange;
		SingletonBase<PlayerData>.Instance.PlayerLevelChange += this.PlayerLevelChange;
		SingletonBase<PlayerData>.Instance.ExpChange += this.ExpChange;
		SingletonBase<PlayerData>.Instance.EarnCoinSpeedTimeChange += this.EarnCoinSpeedTimeChange;
		SingletonBase<PlayerData>.Instance.TurnEarnCoinPercentTimeChange += this.TurnEarnCoinPercentTimeChange;
		SingletonBase<PlayerData>.Instance.RotateTipTSChange += this.RotateTipTSChange;
		SingletonBase<PlayerData>.Instance.TicketTSChange += this.TicketTSChange;
		SingletonBase<PlayerData>.Instance.AutoUpgradeTSChange += this.AutoTSChange;
		SingletonBase<PlayerData>.Instance.OnlineTimeChange += this.OnlineTimeChange;
		// Each EventManager handler is registered and then triggered once, so its label or timer
		// is set up now instead of waiting for the first message.
		EventManager.Add("EarnCoinSpeed", this.SpeedChange);
		EventManager.Trigger("EarnCoinSpeed");
		EventManager.Add("MostEffectiveCar", this.MostEffectiveCarChange);
		EventManager.Add("SetRotateTipTime", this.SetRotateTipTime);
		EventManager.Trigger("SetRotateTipTime");
		EventManager.Add("SetAutoTime", this.SetAutoTime);
		EventManager.Trigger("SetAutoTime");
		EventManager.Add("SetDistanceTicketTime", this.SetDistanceTicketTime);
		EventManager.Trigger("SetDistanceTicketTime");
		// Handlers are called directly with the stored values because subscribing alone draws
		// nothing until a value changes.
		this.CoinChange(SingletonBase<PlayerData>.Instance.Coin);
		this.JewelChange(SingletonBase<PlayerData>.Instance.Jewel);
		this.ExpChange(SingletonBase<PlayerData>.Instance.Exp);
		// Multipliers are passed as 1 plus the bonus: with no turn or shop bonus this is 1, stored
		// as 100. Because earnCoinSpeed is still 0 here, the bonus label is wrong for one call
		// until the next line sets the speed.
		this.EarnCoinPercentChange(1f + SingletonBase<PlayerData>.Instance.TurnEarnCoinPercent + SingletonBase<PlayerData>.Instance.ShopEarnCoinPercent);
		this.EarnCoinSpeedChange(1f + SingletonBase<PlayerData>.Instance.EarnCoinSpeed);
		this.PlayerLevelChange(SingletonBase<PlayerData>.Instance.PlayerLevel);
		this.EarnCoinSpeedTimeChange(SingletonBase<PlayerData>.Instance.EarnCoinSpeedTime);
		this.TurnEarnCoinPercentTimeChange(SingletonBase<PlayerData>.Instance.TurnEarnCoinPercentTime);
		this.SetOnlineRewardTime();
		this.flyBoxGO.SetActive(false);
		base.InvokeRepeating("CheckFlyBox", 50f, 50f);
		this.shopFreePoint.SetActive(false);
		// GameTS is nonzero only after a saved timestamp; the seconds between it and now come off
		// each countdown, clamped at 0. Example: 100 seconds away with RotateTipTS 250 gives 150,
		// and AutoUpgradeTS 60 gives 0.
		if (SingletonBase<PlayerData>.Instance.GameTS != 0L) {
			int secondsAway = (int) (Util.DateTime2TimeStamp(DateTime.Now) - SingletonBase<PlayerData>.Instance.GameTS);
			int rotateTipTS = SingletonBase<PlayerData>.Instance.RotateTipTS - secondsAway;
			SingletonBase<PlayerData>.Instance.RotateTipTS = rotateTipTS > 0 ? rotateTipTS : 0;
			int autoUpgradeTS = SingletonBase<PlayerData>.Instance.AutoUpgradeTS - secondsAway;
			SingletonBase<PlayerData>.Instance.AutoUpgradeTS = autoUpgradeTS > 0 ? autoUpgradeTS : 0;
			// Online time grows by the same gap, so time away counts toward online rewards.
			SingletonBase<PlayerData>.Instance.OnlineTime += secondsAway;
			// The ticket countdown is only caught up here when the saved mode was level mode.
			if (SingletonBase<PlayerData>.Instance.GameMode == GameMode.LevelMode) {
				int ticketTS = SingletonBase<PlayerData>.Instance.TicketTS - secondsAway;
				SingletonBase<PlayerData>.Instance.TicketTS = ticketTS > 0 ? ticketTS : 0;
			}
			// Clearing GameTS makes the catch-up apply only once per stored timestamp.
			SingletonBase<PlayerData>.Instance.GameTS = 0L;
		}
		AudioManager.Instance.StopMusic();
		AudioManager.Instance.PlayMusic(MusicName.BGM1);
		// English gets smaller font sizes for these labels, and Chinese gets larger sizes for the
		// distance labels.
		this.rotateTipDesc.fontSize = ((BuildSetting.Instance.languageType != LanguageType.English) ? 27 : 20);
		this.deleteText.fontSize = ((BuildSetting.Instance.languageType != LanguageType.English) ? 20 : 16);
		this.distanceBtnText.fontSize = ((BuildSetting.Instance.languageType == LanguageType.Chinese) ? 28 : 20);
		this.distanceBtnText2.fontSize = ((BuildSetting.Instance.languageType == LanguageType.Chinese) ? 30 : 25);
		this.distanceLockText.fontSize = ((BuildSetting.Instance.languageType == LanguageType.Chinese) ? 30 : 25);
		this.distanceLockText2.fontSize = ((BuildSetting.Instance.languageType == LanguageType.Chinese) ? 30 : 25);
		// The localized text marks line breaks with a literal /n, which is turned into a real
		// newline here.
		this.rotateTipDesc.text = SingletonBase<LanguageData>.Instance.GetText("Indicator/Disc").Replace("/n", "\n");
		this.rotateTipIcon1.SetActive(BuildSetting.Instance.RotateTipTpye == TestType.A);
		this.rotateTipIcon2.SetActive(BuildSetting.Instance.RotateTipTpye == TestType.B);
		this.rankBtn.SetActive(BuildSetting.Instance.IsShowRank);
		this.isOn = false;
		this.blackBG.SetActive(false);
		this.btnContainer.SetActive(false);
		// Guide type A always shows the last start label; otherwise GameLevel 0 to 4 picks labels
		// 1 to 5 and any higher level uses label 6.
		if (BuildSetting.Instance.GameGuideType == TestType.A) {
			this.startBtnText.text = SingletonBase<LanguageData>.Instance.GetText("StartBtn6");
		} else {
			switch (SingletonBase<PlayerData>.Instance.GameLevel) {
				case 0:
					this.startBtnText.text = SingletonBase<LanguageData>.Instance.GetText("StartBtn1");
					break;
				case 1:
					this.startBtnText.text = SingletonBase<LanguageData>.Instance.GetText("StartBtn2");
					break;
				case 2:
					this.startBtnText.text = SingletonBase<LanguageData>.Instance.GetText("StartBtn3");
					break;
				case 3:
					this.startBtnText.text = SingletonBase<LanguageData>.Instance.GetText("StartBtn4");
					break;
				case 4:
					this.startBtnText.text = SingletonBase<LanguageData>.Instance.GetText("StartBtn5");
					break;
				default:
					this.startBtnText.text = SingletonBase<LanguageData>.Instance.GetText("StartBtn6");
					break;
			}
		}
		// Cancelling first keeps a second Init from starting a second repeat, which would add two
		// seconds of online time per second.
		base.CancelInvoke("AddOnlineTime");
		base.InvokeRepeating("AddOnlineTime", 0f, 1f);
	}

	/// <summary>
	/// Hides the free-shop marker and restarts its delay, so repeated calls push the marker back
	/// instead of showing it several times.
	/// </summary>
	public void InvokeShopTip(float seconds) {
		this.shopFreePoint.transform.DOKill();
		this.shopFreePoint.SetActive(false);
		base.CancelInvoke("ShowShopTip");
		base.Invoke("ShowShopTip", seconds);
	}

	private void ShowShopTip() {
		this.shopFreePoint.SetActive(true);
		// Shows the marker and re-announces MaxCarId so that listeners can update against it.
		EventManager.Trigger<int>("MaxCarIdChange", SingletonBase<PlayerData>.Instance.MaxCarId);
	}

	private void SetRotateTipTime() {
		// Removes the time since OfflineTS from the rotate-tip timer, clamped at 0, then restarts
		// the once-a-second countdown from scratch.
		if (SingletonBase<PlayerData>.Instance.OfflineTS != 0L) {
			int secondsAway = (int) (Util.DateTime2TimeStamp(DateTime.Now) - SingletonBase<PlayerData>.Instance.OfflineTS);
			int rotateTipTS = SingletonBase<PlayerData>.Instance.RotateTipTS - secondsAway;
			SingletonBase<PlayerData>.Instance.RotateTipTS = rotateTipTS > 0 ? rotateTipTS : 0;
		}
		base.CancelInvoke("RecoverRotateTipTime");
		base.InvokeRepeating("RecoverRotateTipTime", 0f, 1f);
	}

	/// <summary>
	/// Redraws the rotate-tip timer. While time remains it hides the mask and makes sure the
	/// countdown is running; at 0 it shows the add-time text and mask and stops the countdown.
	/// </summary>
	private void RotateTipTSChange(int time) {
		if (time > 0) {
			this.rotateMask.SetActive(false);
			this.rotateTimeText.text = Util.SecondsToTimeStr(time);
			if (!IsInvoking("RecoverRotateTipTime")) {
				base.InvokeRepeating("RecoverRotateTipTime", 0f, 1f);
			}
		} else {
			this.rotateTimeText.text = SingletonBase<LanguageData>.Instance.GetText("AddTime");
			this.rotateMask.SetActive(true);
			base.CancelInvoke("RecoverRotateTipTime");
		}
	}

	/// <summary>
	/// One tick of the rotate-tip countdown, clamped so the stored value never stays below 0.
	/// </summary>
	private void RecoverRotateTipTime() {
		SingletonBase<PlayerData>.Instance.RotateTipTS--;
		if (SingletonBase<PlayerData>.Instance.RotateTipTS < 0) {
			SingletonBase<PlayerData>.Instance.RotateTipTS = 0;
		}
	}

	/// <summary>
	/// Same catch-up and restart as SetRotateTipTime, for the auto-upgrade timer.
	/// </summary>
	private void SetAutoTime() {
		if (SingletonBase<PlayerData>.Instance.OfflineTS != 0L) {
			int secondsAway = (int) (Util.DateTime2TimeStamp(DateTime.Now) - SingletonBase<PlayerData>.Instance.OfflineTS);
			int autoUpgradeTS = SingletonBase<PlayerData>.Instance.AutoUpgradeTS - secondsAway;
			SingletonBase<PlayerData>.Instance.AutoUpgradeTS = autoUpgradeTS > 0 ? autoUpgradeTS : 0;
		}
		base.CancelInvoke("RecoverAutoTime");
		base.InvokeRepeating("RecoverAutoTime", 0f, 1f);
	}

	private void RecoverAutoTime() {
		SingletonBase<PlayerData>.Instance.AutoUpgradeTS--;
		if (SingletonBase<PlayerData>.Instance.AutoUpgradeTS < 0) {
			SingletonBase<PlayerData>.Instance.AutoUpgradeTS = 0;
		}
	}

	/// <summary>
	/// Keeps SeatPanel's auto mode in step with the timer: any remaining time switches auto on and
	/// 0 switches it off, and each switch happens only when the mode differs.
	/// </summary>
	private void AutoTSChange(int time) {
		if (time > 0) {
			this.autoMask.SetActive(false);
			this.autoTimeText.text = Util.SecondsToTimeStr(time);
			if (!IsInvoking("RecoverAutoTime")) {
				base.InvokeRepeating("RecoverAutoTime", 0f, 1f);
			}
			if (!SeatPanel.Instance.isAuto) {
				SeatPanel.Instance.ChangeIsAuto(true);
			}
		} else {
			this.autoTimeText.text = SingletonBase<LanguageData>.Instance.GetText("AddTime");
			this.autoMask.SetActive(true);
			base.CancelInvoke("RecoverAutoTime");
			if (SeatPanel.Instance.isAuto) {
				SeatPanel.Instance.ChangeIsAuto(false);
			}
		}
	}

	/// <summary>
	/// Picks which distance-mode button objects are shown. From 20 level games on, the unlocked
	/// button for this build's type appears, along with either the ticket count or the refill
	/// timer; below 20, the locked button appears.
	/// </summary>
	private void SetDistanceBtn() {
		if (SingletonBase<PlayerData>.Instance.LevelGameCount >= 20) {
			if (SingletonBase<PlayerData>.Instance.TicketCount >= 1) {
				this.ticketCountPart.SetActive(true);
				this.ticketTimePart.SetActive(false);
			} else {
				this.ticketCountPart.SetActive(false);
				this.ticketTimePart.SetActive(true);
				// No ticket is held, so the refill countdown has to be running for the timer to
				// move.
				if (!IsInvoking("RecoverDistanceTicketTime")) {
					base.InvokeRepeating("RecoverDistanceTicketTime", 0f, 1f);
				}
			}
			if (BuildSetting.Instance.DistanceGameTpye == TestType.A) {
				string distanceFormat = SingletonBase<LanguageData>.Instance.GetText("Dis");
				this.distanceTxt.text = string.Format(distanceFormat, SingletonBase<PlayerData>.Instance.MaxDistance.ToString());
				this.distanceBtnLockTrans.gameObject.SetActive(false);
				this.distanceBtnUnLockTrans.gameObject.SetActive(true);
				this.distanceBtnLockTrans2.gameObject.SetActive(false);
				this.distanceBtnUnLockTrans2.gameObject.SetActive(false);
			} else {
				this.distanceBtnLockTrans.gameObject.SetActive(false);
				this.distanceBtnUnLockTrans.gameObject.SetActive(false);
				this.distanceBtnLockTrans2.gameObject.SetActive(false);
				this.distanceBtnUnLockTrans2.gameObject.SetActive(true);
			}
			this.timePart.SetActive(true);
		} else {
			if (BuildSetting.Instance.DistanceGameTpye == TestType.A) {
				// The count left is filled into a built-in template chosen by language, replacing
				// N; for example 17 level games gives 3.
				int matchesLeft = 20 - SingletonBase<PlayerData>.Instance.LevelGameCount;
				string unlockText = string.Empty;
				unlockText = ((BuildSetting.Instance.languageType != LanguageType.Chinese) ? "Match N more unlocks" : "再匹配N次解锁");
				this.distanceDescText.text = unlockText.Replace("N", matchesLeft.ToString());
				this.distanceBtnLockTrans.gameObject.SetActive(true);
				this.distanceBtnUnLockTrans.gameObject.SetActive(false);
				this.distanceBtnLockTrans2.gameObject.SetActive(false);
				this.distanceBtnUnLockTrans2.gameObject.SetActive(false);
			} else {
				this.distanceBtnLockTrans.gameObject.SetActive(false);
				this.distanceBtnUnLockTrans.gameObject.SetActive(false);
				this.distanceBtnLockTrans2.gameObject.SetActive(true);
				this.distanceBtnUnLockTrans2.gameObject.SetActive(false);
			}
			this.timePart.SetActive(false);
		}
	}

	/// <summary>
	/// An empty ticket timer means the refill is done, so a ticket is granted and the method
	/// returns without redrawing the button.
	/// </summary>
	private void SetDistanceTicketTime() {
		if (SingletonBase<PlayerData>.Instance.TicketTS <= 0) {
			SingletonBase<PlayerData>.Instance.TicketCount = 1;
			return;
		}
		// After time offline, the gap comes off the timer. If time still remains, the countdown
		// restarts; otherwise the ticket is granted now.
		if (SingletonBase<PlayerData>.Instance.OfflineTS != 0L) {
			int secondsAway = (int) (Util.DateTime2TimeStamp(DateTime.Now) - SingletonBase<PlayerData>.Instance.OfflineTS);
			int ticketTS = SingletonBase<PlayerData>.Instance.TicketTS - secondsAway;
			SingletonBase<PlayerData>.Instance.TicketTS = ((ticketTS > 0) ? ticketTS : 0);
			if (ticketTS > 0) {
				base.CancelInvoke("RecoverDistanceTicketTime");
				base.InvokeRepeating("RecoverDistanceTicketTime", 0f, 1f);
			} else {
				SingletonBase<PlayerData>.Instance.TicketCount = 1;
			}
		}
		// Without an OfflineTS this still runs, and SetDistanceBtn starts the countdown when no
		// ticket is held.
		this.SetDistanceBtn();
	}

	/// <summary>
	/// While time remains this shows it and keeps the countdown running; at 0 it shows the ticket
	/// count instead and stops the countdown.
	/// </summary>
	private void TicketTSChange(int time) {
		if (time > 0) {
			this.ticketTimeText.text = Util.SecondsToTimeStr(time);
			if (!IsInvoking("RecoverDistanceTicketTime")) {
				base.InvokeRepeating("RecoverDistanceTicketTime", 0f, 1f);
			}
		} else {
			this.ticketCountPart.SetActive(true);
			this.ticketTimePart.SetActive(false);
			base.CancelInvoke("RecoverDistanceTicketTime");
		}
	}

	/// <summary>
	/// Counts the ticket timer down once a second; on reaching 0 it grants one ticket, clamps the
	/// timer and stops repeating.
	/// </summary>
	private void RecoverDistanceTicketTime() {
		SingletonBase<PlayerData>.Instance.TicketTS--;
		if (SingletonBase<PlayerData>.Instance.TicketTS <= 0) {
			SingletonBase<PlayerData>.Instance.TicketCount = 1;
			SingletonBase<PlayerData>.Instance.TicketTS = 0;
			base.CancelInvoke("RecoverDistanceTicketTime");
		}
	}

	private void AddOnlineTime() {
		SingletonBase<PlayerData>.Instance.OnlineTime++;
	}

	/// <summary>
	/// Three states: no reward pending shows the tip; time at or past the target shows the tip,
	/// since the reward is ready; otherwise the time left is shown. Example: target 300 with time
	/// 120 shows 180 seconds.
	/// </summary>
	private void OnlineTimeChange(int time) {
		if (this.onlineRewardTime == 0) {
			this.onlineTime.SetActive(false);
			this.onlineTip.SetActive(true);
			this.onlineTimeTxt.text = SingletonBase<LanguageData>.Instance.GetText("");
		} else if (time >= this.onlineRewardTime) {
			// The swap is guarded by activeInHierarchy so the objects are toggled only on the
			// change, not every second.
			if (this.onlineTime.activeInHierarchy) {
				this.onlineTime.SetActive(false);
				this.onlineTip.SetActive(true);
			}
		} else {
			if (!this.onlineTime.activeInHierarchy) {
				this.onlineTime.SetActive(true);
				this.onlineTip.SetActive(false);
			}
			this.onlineTimeTxt.text = Util.SecondsToTimeStr(this.onlineRewardTime - time);
		}
	}

	/// <summary>
	/// Finds the first of six reward slots still 0 and sets its due time, turning the table's
	/// minutes into seconds (5 becomes 300). If all six are nonzero, onlineRewardTime stays 0.
	/// OnlineRewardList needs at least six entries.
	/// </summary>
	public void SetOnlineRewardTime() {
		this.onlineRewardTime = 0;
		for (int i = 0; i < 6; ++i) {
			if (SingletonBase<PlayerData>.Instance.OnlineRewardList[i] == 0) {
				this.onlineRewardTime = SingletonBase<OnlineRewardData>.Instance.GetTime(i + 1) * 60;
				break;
			}
		}
	}

	/// <summary>
	/// Repeated every 50 seconds from Init, starting after 50, so the box is shown and hidden for
	/// 50 seconds in turn.
	/// </summary>
	private void CheckFlyBox() {
		if (isFlyBox) {
			HideFlyBox();
		} else {
			ShowFlyBox();
		}
	}

	/// <summary>
	/// Kills earlier tweens before resetting the position so the loops don't stack. X runs between
	/// -310 and 330 over 3 seconds, and Y rises 90 from its start over 2 seconds; both loop forever
	/// back and forth.
	/// </summary>
	private void ShowFlyBox() {
		this.isFlyBox = true;
		this.flyBoxGO.SetActive(true);
		this.flyBoxGO.transform.DOKill();
		this.flyBoxGO.transform.localPosition = new Vector3(-310f, 245f, 0f);
		this.flyBoxGO.transform.DOLocalMoveX(330f, 3f).SetLoops(-1, LoopType.Yoyo);
		this.flyBoxGO.transform.DOLocalMoveY(90f, 2f).SetRelative().SetLoops(-1, LoopType.Yoyo)
			.SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Hiding clears isFlyBox, so the next CheckFlyBox tick shows the box again.
	/// </summary>
	private void HideFlyBox() {
		this.isFlyBox = false;
		this.flyBoxGO.SetActive(false);
		this.flyBoxGO.transform.DOKill();
	}

	public override void Show() {
		base.Show();
		this.seatPanel.Show();
		// Started from an IEnumerator, so it cannot be stopped by name, unlike the level-button
		// coroutine.
		StartCoroutine(this.IEDeleyShowAutoPanel());
		// The main screen resets showCarID to 0 each time it opens.
		SingletonBase<PlayerData>.Instance.showCarID = 0;
		this.nameText.text = SingletonBase<PlayerData>.Instance.UserName;
		// Started by its string name because HideLevelBtnPs stops it with StopCoroutine(string),
		// which only affects coroutines started that way.
		StartCoroutine("IEDeleyShowLevelBtnPs");
		// Feature buttons unlock by progress: character at level 5, turn at 4, exchange at 6, auto
		// once MaxCarId reaches 15.
		this.charactorBtn.SetActive(SingletonBase<PlayerData>.Instance.PlayerLevel >= 5);
		this.turnBtn.SetActive(SingletonBase<PlayerData>.Instance.PlayerLevel >= 4);
		this.exchangeBtn.SetActive(SingletonBase<PlayerData>.Instance.PlayerLevel >= 6);
		this.autoBtn.SetActive(SingletonBase<PlayerData>.Instance.MaxCarId >= 15);
		// Once set, IsUnlockRatateTip is never cleared here, so the rotate-tip button stays
		// visible afterward.
		if (!SingletonBase<PlayerData>.Instance.IsUnlockRatateTip && (SingletonBase<PlayerData>.Instance.RotateTipTS <= 129600)) {
			SingletonBase<PlayerData>.Instance.IsUnlockRatateTip = true;
		}
		this.rotateTipBtn.SetActive(SingletonBase<PlayerData>.Instance.IsUnlockRatateTip);
		// Only the first capture is kept, so later shows don't record a slid-open position as the
		// closed one.
		if (this.moveX == 0f) {
			this.moveX = this.containerBtn.transform.localPosition.x;
		}
		this.canClickContainer = true;
	}

	/// <summary>
	/// Waits to the end of the frame before checking auto-shown panels and guides.
	/// </summary>
	private IEnumerator IEDeleyShowAutoPanel() {
		yield return new WaitForEndOfFrame();
		if (SingletonBase<PlayerData>.Instance.PlayerLevel == 3)
			MonoSingletonBase<AutoShowPanel>.Instance.CheckSignInPanel();
		// Guides run only when AutoShowPanel.ShowPanel returns false, so a panel opened by it and
		// a guide never start on the same show.
		this.canShowGuide = (!MonoSingletonBase<AutoShowPanel>.Instance.ShowPanel());
		TipsPanel.Instance.CheckShowHint();
		const int level = 5;
		if (SingletonBase<PlayerData>.Instance.PlayerLevel == level && !SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide && canShowGuide)
			GuidePanel.Instance.CharactorGuide();
		// Checks for exactly 20 level games, the count that unlocks distance mode.
		if (SingletonBase<PlayerData>.Instance.LevelGameCount == 20 && !SingletonBase<PlayerData>.Instance.IsDistaneGameGuide && canShowGuide)
			GuidePanel.Instance.DistanceGameGuide();
		if (canShowGuide && BuildSetting.Instance.GameGuideType == TestType.B && SingletonBase<PlayerData>.Instance.GameLevel <= 4)
			GuidePanel.Instance.StartGameGuide();
	}

	private IEnumerator IEDeleyShowLevelBtnPs() {
		yield return new WaitForSeconds(0.5f);
		this.levelBtnPs.SetActive(true);
	}

	/// <summary>
	/// Stops the delayed particle effect as well, so a quick hide does not let it appear later.
	/// </summary>
	public override void Hide() {
		base.Hide();
		this.HideLevelBtnPs();
		this.seatPanel.Hide();
	}

	public void HideLevelBtnPs() {
		StopCoroutine("IEDeleyShowLevelBtnPs");
		this.levelBtnPs.SetActive(false);
	}

	/// <summary>
	/// Combines the earn speed from CarHelper with a localized suffix.
	/// </summary>
	private void SpeedChange() {
		string speedDesc = SingletonBase<LanguageData>.Instance.GetText("speedDesc");
		this.speedText.text = Util.Format(SingletonBase<CarHelper>.Instance.GetCarEarnSpeed()) + speedDesc;
	}

	private void CoinChange(decimal coin) {
		this.coinText.text = Util.Format(coin);
	}

	private void JewelChange(int jewel) {
		this.jewelText.text = Util.IntFormat(jewel);
	}

	/// <summary>
	/// When exp reaches the level's threshold, the level goes up and the threshold is taken from
	/// Exp. Example: threshold 100 and exp 130 leave level+1 and exp 30. Otherwise the bar fills by
	/// ratio, so 45 of 100 gives 0.45.
	/// </summary>
	private void ExpChange(int exp) {
		int levelUpExp = SingletonBase<UserLevelData>.Instance.GetLevelUpExp(SingletonBase<PlayerData>.Instance.PlayerLevel);
		if (exp >= levelUpExp) {
			SingletonBase<PlayerData>.Instance.PlayerLevel++;
			SingletonBase<PlayerData>.Instance.Exp -= levelUpExp;
			// In auto mode the level-up panel is not opened, so play isn't interrupted.
			if (!SeatPanel.Instance.isAuto) {
				MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.LevelUpgradePanel);
			}
			CollectInfoEvent.SendEvent(CollectEventType.UserLevel, new string[2]
			{
				"UserLevel",
				SingletonBase<PlayerData>.Instance.PlayerLevel.ToString()
			});
		} else {
			this.levelImage.fillAmount = exp * 1f / levelUpExp;
		}
	}

	/// <summary>
	/// Stores the multiplier times 100 and shows the combined bonus: 120 plus 200 minus 100 gives
	/// 220.
	/// </summary>
	private void EarnCoinPercentChange(float percent) {
		this.EarnCoinPercent = percent * 100f;
		EventManager.Trigger("EarnCoinSpeed");
		string bonusFormat = SingletonBase<LanguageData>.Instance.GetText("BonusNums") + "%";
		this.allSpeedTxt.text = string.Format(bonusFormat, this.EarnCoinPercent + this.earnCoinSpeed - 100f);
	}

	/// <summary>
	/// Same combination as EarnCoinPercentChange, after updating the speed half.
	/// </summary>
	private void EarnCoinSpeedChange(float speed) {
		this.earnCoinSpeed = speed * 100f;
		EventManager.Trigger("EarnCoinSpeed");
		string bonusFormat = SingletonBase<LanguageData>.Instance.GetText("BonusNums") + "%";
		this.allSpeedTxt.text = string.Format(bonusFormat, this.EarnCoinPercent + this.earnCoinSpeed - 100f);
	}

	/// <summary>
	/// Shows minutes and seconds while the boost lasts and the plain x2 label once it ends; it also
	/// starts or stops the countdown.
	/// </summary>
	private void EarnCoinSpeedTimeChange(float second) {
		if (second > 0f) {
			this.earnCoinSpeedText.text = Util.Seconds2Minute(second);
			if (!IsInvoking("RecoverEarnCoinSpeedTime")) {
				base.InvokeRepeating("RecoverEarnCoinSpeedTime", 0f, 1f);
			}
		} else {
			this.earnCoinSpeedText.text = "x2";
			base.CancelInvoke("RecoverEarnCoinSpeedTime");
		}
	}

	/// <summary>
	/// Lowers the boost time each second; at 0 or below it clears EarnCoinSpeed, which ends the
	/// boost.
	/// </summary>
	private void RecoverEarnCoinSpeedTime() {
		if (--SingletonBase<PlayerData>.Instance.EarnCoinSpeedTime <= 0f) {
			SingletonBase<PlayerData>.Instance.EarnCoinSpeed = 0f;
		}
	}

	/// <summary>
	/// Unlike the other timers, this repeat waits 1 second before its first tick.
	/// </summary>
	private void TurnEarnCoinPercentTimeChange(float second) {
		if (second > 0f) {
			if (!IsInvoking("RecoverTurnEarnCoinPercentTime")) {
				base.InvokeRepeating("RecoverTurnEarnCoinPercentTime", 1f, 1f);
			}
		} else {
			base.CancelInvoke("RecoverTurnEarnCoinPercentTime");
		}
	}

	/// <summary>
	/// The bonus is cleared once the time reaches 0, and the stored time is clamped there.
	/// </summary>
	private void RecoverTurnEarnCoinPercentTime() {
		float time = SingletonBase<PlayerData>.Instance.TurnEarnCoinPercentTime - 1f;
		if (time <= 0f) {
			SingletonBase<PlayerData>.Instance.TurnEarnCoinPercent = 0f;
		}
		SingletonBase<PlayerData>.Instance.TurnEarnCoinPercentTime = Mathf.Max(time, 0f);
	}

	/// <summary>
	/// A level change also re-picks the best-value car and redraws the distance button, since both
	/// depend on progress.
	/// </summary>
	private void PlayerLevelChange(int playerLevel) {
		this.playerLevelText.text = playerLevel.ToString();
		EventManager.Trigger("MostEffectiveCar");
		this.SetDistanceBtn();
	}

	/// <summary>
	/// Recomputes and caches the car that CarOnClick buys, then shows its price and icon at the
	/// sprite's native size.
	/// </summary>
	private void MostEffectiveCarChange() {
		this.effectCarId = this.GetMostCostEffectiveCar();
		this.effectCarCost = this.GetShopPrice(this.effectCarId);
		this.carText.text = Util.Format(this.effectCarCost);
		this.carImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.CarAtlas, SingletonBase<CarData>.Instance.GetIcon(this.effectCarId));
		this.carImage.SetNativeSize();
	}

	/// <summary>
	/// Price is base gold times the growth factor raised to the times bought, then reduced by the
	/// discount. Example: 100, 1.2 and 2 buys with 0.1 off gives 100 × 1.44 × 0.9 = 129.6. The
	/// float power is cast to decimal, which throws OverflowException if it exceeds decimal's
	/// range.
	/// </summary>
	private decimal GetShopPrice(int carId) {
		decimal buyGold = SingletonBase<CarData>.Instance.GetBuyGold(carId);
		float addGold = SingletonBase<CarData>.Instance.GetAddGold(carId);
		int buyCount = SingletonBase<PlayerData>.Instance.GetBuyCount(carId);
		return buyGold * (decimal)Mathf.Pow(addGold, buyCount) * (decimal.One - (decimal)SingletonBase<PlayerData>.Instance.BuyCarDiscount);
	}

	/// <summary>
	/// Scans up to five cars ending at the unlock level, from max(level - 4, 1), for the lowest
	/// price per earn. For example, unlock 7 checks 3 to 7 and unlock 2 checks 1 and 2. A strict
	/// less-than keeps the lower id on ties, and a car with zero earn makes the decimal division
	/// throw.
	/// </summary>
	private int GetMostCostEffectiveCar() {
		int unLockBuyGoldLevel = SingletonBase<CarData>.Instance.GetUnLockBuyGoldLevel(SingletonBase<PlayerData>.Instance.MaxCarId);
		int firstCarId = Mathf.Max(unLockBuyGoldLevel - 4, 1);
		int result = firstCarId;
		decimal minCostEffectiveness = new decimal(long.MaxValue);
		for (int i = firstCarId; i <= unLockBuyGoldLevel; i++) {
			decimal shopPrice = this.GetShopPrice(i);
			decimal carEarn = SingletonBase<CarHelper>.Instance.GetCarEarn(i);
			decimal costEffectiveness = shopPrice / carEarn;
			if (costEffectiveness < minCostEffectiveness) {
				minCostEffectiveness = costEffectiveness;
				result = i;
			}
		}
		return result;
	}

	public void ShowCoinPs() {
		MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Gold02", base.transform.TransformPoint(Vector3.zero), 6f, base.transform);
	}

	public void ShopOnClick() {
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.ShopPanel);
	}

	/// <summary>
	/// Starts level mode. At GameLevel 5 a name has to be chosen first if the name is empty or
	/// equals the one fixed literal checked here.
	/// </summary>
	public void LevelOnClick(bool canTry = true) {
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
		SingletonBase<PlayerData>.Instance.GameMode = GameMode.LevelMode;
		if (SingletonBase<PlayerData>.Instance.GameLevel == 5) {
			bool needsName = false;
			if (SingletonBase<PlayerData>.Instance.UserName == "") {
				needsName = true;
			}
			if (SingletonBase<PlayerData>.Instance.UserName == "骑手") {
				needsName = true;
			}
			if (needsName) {
				NamePanel.Instance.SetState(true);
				MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.NamePanel);
				return;
			}
		}
		// With canTry, levels 1 and 3 always go to the try panel. Above level 4, the try panel
		// opens when at least five games have been played with fewer than 8 level games, or when
		// MaxCarId is under 40 and the level game count is a multiple of 3 (0, 3, 6, ...).
		if (canTry) {
			if (SingletonBase<PlayerData>.Instance.GameLevel == 1 || SingletonBase<PlayerData>.Instance.GameLevel == 3) {
				MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TryPanel);
				return;
			}
			int gameLevel = SingletonBase<PlayerData>.Instance.GameLevel;
			if (gameLevel > 4) {
				if (SingletonBase<PlayerData>.Instance.GameCount >= 5 && SingletonBase<PlayerData>.Instance.LevelGameCount < 8) {
					MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TryPanel);
					return;
				}
				if (SingletonBase<PlayerData>.Instance.MaxCarId < 40 && SingletonBase<PlayerData>.Instance.LevelGameCount % 3 == 0) {
					MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TryPanel);
					return;
				}
			}
		}
		// No try car is carried into a direct start.
		SingletonBase<PlayerData>.Instance.TryCarId = 0;
		SceneManager.LoadScene("GameScene");
	}

	/// <summary>
	/// Below 20 level games this shows how many are left. Without a ticket it opens the ticket
	/// panel or, in ad type B, plays an ad. With a ticket it picks the mode by build type, loads
	/// the game and spends the ticket.
	/// </summary>
	public void DistanceGameOnClick() {
		if (SingletonBase<PlayerData>.Instance.LevelGameCount < 20) {
			string conditionFormat = SingletonBase<LanguageData>.Instance.GetText("endlessCondition");
			int matchesLeft = 20 - SingletonBase<PlayerData>.Instance.LevelGameCount;
			TipsPanel.Instance.ShowTips(string.Format(conditionFormat, matchesLeft));
		} else if (SingletonBase<PlayerData>.Instance.TicketCount <= 0) {
			if (BuildSetting.Instance.ADShowType == TestType.A) {
				MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TicketPanel);
			} else {
				MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GetTicket, this.DistanceBtnCallBack);
				CollectInfoEvent.SendEvent(CollectEventType.AD_GetTicket_Click, new string[0]);
			}
		} else {
			SingletonBase<PlayerData>.Instance.TryCarId = 0;
			AudioManager.Instance.PlaySound(SoundName.umenucl01);
			if (BuildSetting.Instance.DistanceGameTpye == TestType.A) {
				SingletonBase<PlayerData>.Instance.GameMode = GameMode.EndLessMode;
			} else {
				SingletonBase<PlayerData>.Instance.GameMode = 2;
			}
			SceneManager.LoadScene("GameScene");
			// These lines still run because LoadScene finishes on the next frame. Spending the
			// ticket sets a 600-second refill.
			SingletonBase<PlayerData>.Instance.TicketCount = 0;
			SingletonBase<PlayerData>.Instance.TicketTS = 600;
		}
	}

	public void SettingOnClick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.SettingPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	public void TaskOnClick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.MissionPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	public void SignOnClick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.SignInPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	public void TurnOnClick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.LotteryPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	/// <summary>
	/// isAuto marks calls from auto mode, which skip the tips, sound and coin panel. A full garage
	/// returns before any coins are spent.
	/// </summary>
	public void CarOnClick(bool isAuto) {
		if (SingletonBase<CarHelper>.Instance.GetNoHaveCarsLength() == 0) {
			if (!isAuto) {
				TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("GarageFull"));
			}
			return;
		}
		// Uses the cached effectCarCost, so it relies on MostEffectiveCarChange having run since
		// the price last changed.
		if (SingletonBase<PlayerData>.Instance.Coin >= this.effectCarCost) {
			this.buyTwn.Kill();
			// Scales to 1.1 over 0.1 seconds, then snaps back to normal size.
			this.buyTwn = this.buyBtn.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f).SetEase(Ease.Linear).OnComplete(delegate {
				this.buyBtn.transform.localScale = Vector3.one;
			});
			SingletonBase<PlayerData>.Instance.Coin -= this.effectCarCost;
			SeatPanel.Instance.BuyCar(this.effectCarId);
			if (!isAuto) {
				AudioManager.Instance.PlaySound(SoundName.BuyCar);
			}
			CollectInfoEvent.SendEvent(CollectEventType.QuickBuyCar, new string[2]
			{
				"CarId",
				this.effectCarId.ToString()
			});
		} else if (!isAuto) {
			MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.GetCoinPanel);
		}
	}

	public void ShowCarOnClick() {
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
		// Turns on the panel's tween before showing it so it animates in.
		CarSelectPanel.Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = true;
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.CarSelectPanel);
	}

	public void EarnCoinSpeedOnClick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.EarnCoinSpeedPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	/// <summary>
	/// The box is hidden at once so it can't be clicked twice; the 50-second cycle keeps running.
	/// </summary>
	public void FlyBoxOnClick() {
		HideFlyBox();
		if (BuildSetting.Instance.ADShowType == TestType.B) {
			MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.FlyBox, FlyBoxVideoCallback);
			AudioManager.Instance.PlaySound(SoundName.umenucl01);
			CollectInfoEvent.SendEvent(CollectEventType.AD_AirDrop_Click, new string[0]);
		} else {
			MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.FlyBoxPanel);
			AudioManager.Instance.PlaySound(SoundName.umenucl01);
		}
	}

	public void RankBtnOnckick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.RankPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	/// <summary>
	/// On success, grants one of two rewards at random, then sends analytics and counts one fly-box
	/// mission.
	/// </summary>
	private void FlyBoxVideoCallback(bool result, bool isLoadFail) {
		if (result) {
			// The int Range leaves out its maximum, so rewardRoll is 0 or 1: each reward has an even
			// chance.
			int rewardRoll = UnityEngine.Random.Range(0, 2);
			if (rewardRoll == 0) {
				// The percent is set to 4 rather than added, while another 60 seconds is added to
				// any time left.
				SingletonBase<PlayerData>.Instance.TurnEarnCoinPercent = 4f;
				SingletonBase<PlayerData>.Instance.TurnEarnCoinPercentTime += 60f;
				TipsPanel.Instance.ShowHintTips(4);
			} else {
				SingletonBase<PlayerData>.Instance.CarBoxNum += 4;
				EventManager.Trigger("JudgeDropRichCar");
				TipsPanel.Instance.ShowHintTips(2);
			}
			CollectInfoEvent.SendEvent(CollectEventType.AirPackage, new string[4]
			{
				"BuyType",
				BuyType.Video.ToString(),
				"Reward",
				(rewardRoll == 0) ? "5speed" : "4cars"
			});
			AudioManager.Instance.PlaySound(SoundName.GetAward);
			CollectInfoEvent.SendEvent(CollectEventType.AD_AirDrop, new string[0]);
			MonoSingletonBase<MissionCheckMgr>.Instance.CheckMission(MissionType.FlyBox, 1);
		} else {
			TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
		}
	}

	public void CoinOnClick() {
		EarnCoinSpeedPanel.Instance.ChangeToExchangeSpeedPage();
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.EarnCoinSpeedPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	public void JewelOnClick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.JewelPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	public void LevelTipOnClick() {
	}

	public void CloseLevelTipOnclick() {
		this.levelTip.SetActive(false);
	}

	public void BuyCoinOnClick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.ExchangeCoinPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	public void CharactorOnClick() {
		CarSelectPanel.Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = true;
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.CarSelectPanel);
		// The character tab is selected after the panel is shown, and the guide moves on if it is
		// waiting at step 2.
		CarSelectPanel.Instance.charactorSelectPartOnclick();
		if (GuidePanel.Instance.charactorStep == 2 && !SingletonBase<PlayerData>.Instance.IsFinishCharacterGuide) {
			GuidePanel.Instance.ShowSelectCharactor();
		}
	}

	public void NameOnClick() {
		NamePanel.Instance.SetState(false);
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.NamePanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	/// <summary>
	/// Ad type A opens the panel; type B plays an ad straight away.
	/// </summary>
	public void RotateTipOnclick() {
		if (BuildSetting.Instance.ADShowType == TestType.A) {
			MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.RotateTipPanel);
			AudioManager.Instance.PlaySound(SoundName.umenucl01);
		} else {
			MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.AddRotateTipTime, RotateTipCallBack);
			AudioManager.Instance.PlaySound(SoundName.umenucl01);
			CollectInfoEvent.SendEvent(CollectEventType.AD_AddRotateTipTime_Click, new string[0]);
		}
	}

	public void AutoBtnOnclick() {
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.AutoPanel);
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
	}

	/// <summary>
	/// Opening turns on the overlay and buttons before sliding 150 to the right. Closing slides
	/// back first and hides them when the slide ends; clicks are blocked until OnComplete.
	/// </summary>
	public void ContainerBtnClick() {
		if (this.canClickContainer) {
			this.canClickContainer = false;
			if (this.isOn) {
				this.isOn = false;
				this.containerBtn.transform.DOLocalMoveX(this.moveX, 0.5f).OnComplete(delegate
				{
					this.btnContainer.SetActive(false);
					this.blackBG.SetActive(false);
					this.canClickContainer = true;
				});
			} else {
				this.isOn = true;
				this.blackBG.SetActive(true);
				this.btnContainer.SetActive(true);
				this.containerBtn.transform.DOLocalMoveX(this.moveX + 150f, 0.5f).OnComplete(delegate
				{
					this.canClickContainer = true;
				});
			}
		}
	}

	/// <summary>
	/// Tapping the overlay always closes, using the same slide as ContainerBtnClick.
	/// </summary>
	public void BlackBGClick() {
		if (this.canClickContainer) {
			this.canClickContainer = false;
			this.isOn = false;
			this.containerBtn.transform.DOLocalMoveX(this.moveX, 0.5f).OnComplete(delegate
			{
				this.btnContainer.SetActive(false);
				this.blackBG.SetActive(false);
				this.canClickContainer = true;
			});
		}
	}

	public void GetCoinClick() {
		this.rewardType = 1;
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
		MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GetCurrencyCoin, this.VideoCallback);
		CollectInfoEvent.SendEvent(CollectEventType.AD_CoinBar_Click, new string[0]);
	}

	public void GetJewelClick() {
		this.rewardType = 2;
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
		MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.GetCurrencyJewel, this.VideoCallback);
		CollectInfoEvent.SendEvent(CollectEventType.AD_JewelBar_Click, new string[0]);
	}

	public void OnlineRewardPanelClick() {
		AudioManager.Instance.PlaySound(SoundName.umenucl01);
		MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.OnlineRewardPanel);
	}

	/// <summary>
	/// Passes the reward type of the latest click to GetCurrencyPanel before showing it.
	/// </summary>
	private void VideoCallback(bool result, bool isLoadFail) {
		if (result) {
			GetCurrencyPanel.Instance.SetData(this.rewardType);
			MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.GetCurrencyPanel);
		} else {
			TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
		}
	}

	/// <summary>
	/// Adds 600 seconds; the failure tip appears only when the ad failed to load, not on other
	/// unsuccessful results.
	/// </summary>
	private void RotateTipCallBack(bool result, bool isLoadFail) {
		if (result) {
			SingletonBase<PlayerData>.Instance.RotateTipTS += 600;
			CollectInfoEvent.SendEvent(CollectEventType.AD_AddRotateTipTime, new string[0]);
			TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("AddRotateTime"));
		} else if (isLoadFail) {
			TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
		}
	}

	/// <summary>
	/// Grants a ticket and runs the click again, which now takes the ticket branch and starts the
	/// game.
	/// </summary>
	private void DistanceBtnCallBack(bool result, bool isLoadFail) {
		if (result) {
			SingletonBase<PlayerData>.Instance.TicketCount = 1;
			Instance.DistanceGameOnClick();
			CollectInfoEvent.SendEvent(CollectEventType.AD_GetTicket, new string[0]);
			TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("AddTicket"));
		} else {
			TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
		}
	}
}

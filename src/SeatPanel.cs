/*
 * Runs a grid of car slots on a UI canvas. It spawns one pooled SeatItem per slot position and
 * lets the player drag a car between slots: onto an equal car to merge it, onto another slot to
 * swap, or onto the delete button to sell it. seatParamList (the player's slot data) and
 * seatItemList share indexes, so slot i's data and view stay paired. A drag's state lives in
 * sIndex, eIndex, isActive, isDrag and isPutDown; OnBeginDrag sets it and OnEndDrag, fixEndDrag or
 * AutoUpgradeCar clear it. Boxes drop into slots on a 20-second timer driven by OnUpdate and on
 * the "JudgeDropFreeCar" and "JudgeDropRichCar" events, and Init must run before any of this.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;
using UnityEngine;
using UnityEngine.EventSystems;

public class SeatPanel : EventTrigger {
	public static SeatPanel Instance;

	/// <summary>
	/// When true, AutoUpgradeCar repeats every 2 seconds, the fourth timed drop stays a Free box,
	/// and the merge hint and free level-up offer are skipped.
	/// </summary>
	public bool isAuto = false;
	Canvas canvas;
	List<Vector2> positionList;
	Vector2 trashPosition;
	public List<SeatItem> seatItemList = new List<SeatItem>();
	/// <summary>
	/// Slot indexes from GetPositionIndex: sIndex is where the moved car starts and eIndex where it
	/// lands; -1 means no slot was hit and int.MinValue means the delete button.
	/// </summary>
	int sIndex, eIndex;
	/// <summary>
	/// True while a drag or an auto-merge move holds the slots; OnBeginDrag refuses to start
	/// another while it is set.
	/// </summary>
	bool isActive = false;
	/// <summary>
	/// Set only when a drag began on a slot holding a car with no box; OnDrag and OnEndDrag ignore
	/// pointer events otherwise.
	/// </summary>
	bool isDrag = false;
	List<SeatParam> seatParamList;
	SpawnPool uiPool;
	CarItem moveCar;
	CarItem leftCar, rightCar;
	/// <summary>
	/// Seconds left until the next timed box drop.
	/// </summary>
	float m_CurDropCarTime;
	/// <summary>
	/// Counts timed drops: counts 1 to 3 drop Free boxes, and the fourth resets it to 0 and drops a
	/// Rich box instead.
	/// </summary>
	int freeCarBoxNumber = 0;
	/// <summary>
	/// Hit radius, in panel-local units, around each slot centre and the delete button.
	/// </summary>
	float radiu = 90f;
	/// <summary>
	/// Slot and target car id kept while the free level-up ad plays, so VideoCallBack can apply
	/// them later.
	/// </summary>
	int adSeatIndex;
	int adUpCarId;
	/// <summary>
	/// Lets OnEndDrag clean up a drag once; AutoUpgradeCar clears it when it takes over, so the
	/// pending end of that drag returns early.
	/// </summary>
	bool isPutDown = false;
	GameObject finger;
	Tweener fingerTwn;

	public void Init() {
		Instance = this;
		isActive = false;

		SingletonBase<PlayerData>.Instance.PlayerLevelChange += PlayerLevelChange;
		uiPool = PoolManager.Pools["UIPool"];

		canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
		seatParamList = SingletonBase<PlayerData>.Instance.SeatList;
		int playerLevel = SingletonBase<PlayerData>.Instance.PlayerLevel;
		positionList = PositionData.Instance.GetPositionList(playerLevel);
		trashPosition = MainPanel.Instance.btnDelete.transform.position;
		// The delete button's world position is turned into screen space and then into the same
		// panel space as pointer events, so GetPositionIndex compares distances in one space.
		trashPosition = GetLocalPoint(RectTransformUtility.WorldToScreenPoint(canvas.worldCamera, trashPosition));

		// Builds one slot for each position of the current level; seatParamList must hold at least
		// that many entries.
		for (int i = 0; i < positionList.Count; i++) {
			Transform itemTran = uiPool.Spawn("SeatItem", transform);
			itemTran.localPosition = positionList[i];
			itemTran.localScale = Vector3.one;
			SeatItem seatItem = itemTran.GetComponent<SeatItem>();
			// Clears every slot's box mark at start, so no slot begins blocked by a box; the car
			// id is kept.
			seatParamList[i].boxId = 0;
			seatItem.Init();
			seatItem.SetData(seatParamList[i]);
			seatItemList.Add(seatItem);
		}

		// The first timed drop comes 20 seconds after Init.
		m_CurDropCarTime = 20f;

		EventManager.Add("JudgeDropFreeCar", JudgeDropFreeCar);
		EventManager.Add("JudgeDropRichCar", JudgeDropRichCar);
		// Raised at once so the boxes earned while offline land at startup.
		EventManager.Trigger("JudgeDropFreeCar");
		MainPanel.Instance.tipGO.SetActive(false);
	}

	public void Show() {
		//防止出错
		fixEndDrag();
		finger = MainPanel.Instance.tipFinger;
		finger.SetActive(false);
		CancelInvoke("ShowUpgradeTip");
		// The merge hint appears only if nothing cancels it within 10 seconds.
		Invoke("ShowUpgradeTip", 10f);
	}

	public void Hide() {
		CancelInvoke("ShowUpgradeTip");
		HideUpgradeTip();
	}

	void PlayerLevelChange(int playerLevel) {
		// Levels above MaxSeatLevel add no slots.
		if (playerLevel > PositionData.MaxSeatLevel) {
			return;
		}
		positionList = PositionData.Instance.GetPositionList(playerLevel);
		//添加新车格子
		Transform itemTran = uiPool.Spawn("SeatItem", transform);
		itemTran.localScale = Vector3.one;
		SeatItem seatItem = itemTran.GetComponent<SeatItem>();
		// The new slot is bound to the last position's data, which pairs up only when the new
		// position list is exactly one longer than seatItemList was.
		int index = positionList.Count - 1;
		seatItem.Init();
		seatItem.SetData(seatParamList[index]);
		seatItemList.Add(seatItem);

		//调整原有车格子位置
		for (int i = 0; i < positionList.Count; i++) {
			seatItemList[i].transform.localPosition = positionList[i];
		}
	}

	int GetPositionIndex(Vector2 localPoint) {
		// The delete button is checked first, so it wins even when a slot centre is also within
		// the radius. A point 50 units from it returns int.MinValue; otherwise the first slot
		// within 90 units is returned, else -1.
		if (Vector2.Distance(localPoint, trashPosition) < radiu) {
			return int.MinValue;
		}

		for (int i = 0; i < positionList.Count; i++) {
			if (Vector2.Distance(localPoint, positionList[i]) < radiu) {
				return i;
			}
		}
		return -1;
	}

	public Vector2 GetLocalPoint(Vector2 screenPoint) {
		Vector2 localPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, screenPoint, canvas.worldCamera, out localPoint);
		// Only the panel's y offset is removed, which puts the point in the same space as the
		// slots' localPosition; x is left in canvas space.
		localPoint -= new Vector2(0, transform.localPosition.y);
		return localPoint;
	}

	public override void OnBeginDrag(PointerEventData eventData) {
		CancelInvoke("ShowUpgradeTip");
		HideUpgradeTip();
		if (isActive) {
			return;
		}
		Vector2 localPoint = GetLocalPoint(eventData.position);
		sIndex = GetPositionIndex(localPoint);
		// The sIndex >= 0 test comes first, so the delete button (int.MinValue) and misses (-1)
		// never index the list. Empty and boxed slots also refuse the drag.
		isDrag = sIndex >= 0 && seatParamList[sIndex].carId > 0 && seatParamList[sIndex].boxId == 0;
		if (!isDrag) {
			return;
		}

		isPutDown = true;
		isActive = true;
		seatItemList[sIndex].SetActive(true);
		// A pooled CarItem follows the pointer; making it the last sibling draws it above the
		// slots.
		Transform carTran = uiPool.Spawn("CarItem", transform);
		carTran.localScale = Vector3.one;
		carTran.SetAsLastSibling();
		moveCar = carTran.GetComponent<CarItem>();
		moveCar.Init(seatParamList[sIndex]);
		moveCar.SetPosition(localPoint);

		MainPanel.Instance.tipGO.SetActive(true);
		// Every other slot gets a cell tip for the dragged car's id; OnEndDrag or AutoUpgradeCar
		// hide them again.
		for (int i = 0; i < seatItemList.Count; i++) {
			if (i != sIndex) {
				seatItemList[i].ShowCellTip(seatParamList[sIndex].carId);
			}
		}
	}

	public override void OnDrag(PointerEventData eventData) {
		if (!isDrag) {
			return;
		}
		Vector2 localPoint = GetLocalPoint(eventData.position);
		moveCar.SetPosition(localPoint);
	}

	public override void OnEndDrag(PointerEventData eventData) {
		CancelInvoke("ShowUpgradeTip");
		// The hint is rescheduled after every drag end, even one that moved nothing.
		Invoke("ShowUpgradeTip", 10f);
		if (!isDrag || !isPutDown) {
			return;
		}
		isPutDown = false;

		for (int i = 0; i < seatItemList.Count; i++) {
			seatItemList[i].HideCellTip();
		}

		isActive = false;

		Vector2 localPoint = GetLocalPoint(eventData.position);
		eIndex = GetPositionIndex(localPoint);
		// The drag car goes back to the pool before the outcome is applied; merges spawn their own
		// animation cars.
		seatItemList[sIndex].SetActive(false);
		uiPool.Despawn(moveCar.transform);
		MainPanel.Instance.tipGO.SetActive(false);
		// Order matters: delete first, then a drop on its own slot, then a miss, then a boxed
		// target, then an equal car; anything else swaps.
		if (eIndex == int.MinValue) {
			//删除
			TrashCar();
		} else if (sIndex == eIndex) {
			//点击
		} else if (eIndex == -1) {
			//点击空格子
		} else if (seatParamList[eIndex].boxId > 0) {
			//点击宝箱格子
		} else if (seatParamList[sIndex].carId == seatParamList[eIndex].carId) {
			//相同车子
			if (seatParamList[sIndex].carId < 50) {
				// Reached only for ids below 50; two cars of id 50 dropped onto each other stay
				// where they are, neither merged nor swapped.
				UpgradeCar();
			}
		} else {
			//交换位置
			ExchangeCar();
		}
	}

	/// <summary>
	/// Clears a drag left half done when the panel was hidden: restores the source slot, returns
	/// any drag or merge cars to the pool and lets the next drag begin.
	/// </summary>
	void fixEndDrag() {
		if (!isDrag) {
			return;
		}
		isActive = false;
		if (sIndex >= 0) {
			seatItemList[sIndex].SetActive(false);
		}
		// isDrag stays true after a normal OnEndDrag, so this runs on every Show after a drag; the
		// activeInHierarchy checks keep cars already returned to the pool from being despawned
		// twice.
		if (moveCar.gameObject.activeInHierarchy) {
			uiPool.Despawn(moveCar.transform);
		}
		if (leftCar && leftCar.gameObject.activeInHierarchy) {
			uiPool.Despawn(leftCar.transform);
		}
		if (rightCar && rightCar.gameObject.activeInHierarchy) {
			uiPool.Despawn(rightCar.transform);
		}
		MainPanel.Instance.tipGO.SetActive(false);
	}

	/// <summary>
	/// 交换车位置
	/// </summary>
	void ExchangeCar() {
		// Whole entries are exchanged and both views rebound. Dropping onto an empty slot also
		// ends here, so the car moves and the source slot takes the empty entry.
		SeatParam tempParam = seatParamList[sIndex];
		seatParamList[sIndex] = seatParamList[eIndex];
		seatParamList[eIndex] = tempParam;

		seatItemList[sIndex].SetData(seatParamList[sIndex]);
		seatItemList[eIndex].SetData(seatParamList[eIndex]);
	}

	/// <summary>
	/// 普通相同车合并
	/// </summary>
	void UpgradeCar(bool showUpgrade = true) {
		Transform leftTran = uiPool.Spawn("CarItem", transform);
		leftTran.localScale = Vector3.one;
		leftTran.SetAsLastSibling();
		leftCar = leftTran.GetComponent<CarItem>();
		// Both animation cars are set up from the target's data before its id changes, so they
		// show the old car.
		leftCar.Init(seatParamList[eIndex]);
		leftCar.MoveLeft(positionList[eIndex]);
		Transform rightTran = uiPool.Spawn("CarItem", transform);
		rightTran.localScale = Vector3.one;
		rightTran.SetAsLastSibling();
		rightCar = rightTran.GetComponent<CarItem>();
		rightCar.Init(seatParamList[eIndex]);
		rightCar.MoveRight(positionList[eIndex]);

		// The ids change at once; the target's view catches up when UpgradeCarImmediately
		// finishes. Example: two id 12 cars leave the source at 0 and the target at 13.
		seatParamList[sIndex].carId = 0;
		seatParamList[eIndex].carId += 1;

		UpgradeCarImmediately(eIndex, leftTran, rightTran, showUpgrade);

		seatItemList[sIndex].ChangeCarId(false);
		// The events and analytics carry the new id, 13 in the example above.
		EventManager.Trigger("GetNewCar", seatParamList[eIndex].carId);
		EventManager.Trigger("CombieNewCar");
		EventManager.Trigger("JudgeDropRichCar");
		AudioManager.Instance.PlaySound(SoundName.Merge);
		CollectInfoEvent.SendEvent(CollectEventType.MergeCar, "CarId", seatParamList[eIndex].carId.ToString());
		CollectInfoEvent.SendEventWithCount(CollectEventType.MergeCar_, seatParamList[eIndex].carId.ToString());
	}

	IEnumerator UpgradeCarCallback(int endIndex, Transform leftTran, Transform rightTran, bool showUpgrade) {
		yield return new WaitForSeconds(0.3f);
		uiPool.Despawn(leftTran);
		uiPool.Despawn(rightTran);
		Debug.LogError(seatParamList[endIndex].carId);
		seatItemList[endIndex].ChangeCarId(false);

		SingletonBase<PlayerData>.Instance.Exp += SingletonBase<CarData>.Instance.GetMergeExp(seatParamList[endIndex].carId - 1);

		if (seatParamList[endIndex].carId > SingletonBase<PlayerData>.Instance.MaxCarId) {
			SingletonBase<PlayerData>.Instance.MaxCarId = seatParamList[endIndex].carId;
			SingletonBase<PlayerData>.Instance.CurGameCarId = SingletonBase<PlayerData>.Instance.MaxCarId;
			SingletonBase<PlayerData>.Instance.SaveData();

			if (showUpgrade) {
				//显示车辆升级页
				MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.CarUpgradePanel);
			} else {
				SingletonBase<PlayerData>.Instance.isUnlock = true;
				ShowCarPanel.Instance.RefreshCarModel(SingletonBase<PlayerData>.Instance.MaxCarId);
			}
		} else {
			MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Upgrade01", seatItemList[endIndex].transform.position, 3);
		}
	}


	/// <summary>
	/// 真实合并
	/// </summary>
	void UpgradeCarImmediately(int endIndex, Transform leftTran, Transform rightTran, bool showUpgrade) {
		// Finishes the merge after 0.3 seconds: the animation cars return to the pool, the target
		// view is refreshed, and experience is granted for merging the previous id (13 - 1 = 12).
		Sequence sequence = DOTween.Sequence();
		sequence.AppendInterval(0.3f);
		// The closure uses the endIndex parameter rather than the eIndex field, so a later drag
		// that changes eIndex does not redirect it.
		sequence.OnComplete(() => {
			uiPool.Despawn(leftTran);
			uiPool.Despawn(rightTran);
			seatItemList[endIndex].ChangeCarId(false);

			SingletonBase<PlayerData>.Instance.Exp += SingletonBase<CarData>.Instance.GetMergeExp(seatParamList[endIndex].carId - 1);

			// A new highest car is saved as both MaxCarId and CurGameCarId. A drag merge opens the
			// upgrade panel, while an auto merge sets isUnlock and refreshes the car model
			// instead.
			if (seatParamList[endIndex].carId > SingletonBase<PlayerData>.Instance.MaxCarId) {
				SingletonBase<PlayerData>.Instance.MaxCarId = seatParamList[endIndex].carId;
				SingletonBase<PlayerData>.Instance.CurGameCarId = SingletonBase<PlayerData>.Instance.MaxCarId;
				SingletonBase<PlayerData>.Instance.SaveData();
				if (showUpgrade) {
					//显示车辆升级页
					MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.CarUpgradePanel);
				} else {
					SingletonBase<PlayerData>.Instance.isUnlock = true;
					ShowCarPanel.Instance.RefreshCarModel(SingletonBase<PlayerData>.Instance.MaxCarId);
				}
			} else {
				MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Upgrade01", seatItemList[endIndex].transform.position, 3);
			}
		});
	}

	/// <summary>
	/// 出售车辆
	/// </summary>
	void TrashCar() {
		// Sells the source car for its table price, clears the slot and shows the earned amount at
		// the centre of the tip's parent.
		int sellCarId = seatParamList[sIndex].carId;
		decimal gold = SingletonBase<CarData>.Instance.GetSellGold(sellCarId);
		SingletonBase<PlayerData>.Instance.Coin += gold;
		seatParamList[sIndex].carId = 0;
		seatItemList[sIndex].ChangeCarId(false);

		Transform earnTran = uiPool.Spawn("EarnItem", MainPanel.Instance.tipGO.transform.parent);
		earnTran.localScale = Vector3.one;
		earnTran.localPosition = Vector3.zero;
		earnTran.GetComponent<EarnItem>().Init(gold);
		AudioManager.Instance.PlaySound(SoundName.BuyCar);
		// A slot was freed, so stored boxes get a chance to drop.
		EventManager.Trigger("JudgeDropRichCar");
		CollectInfoEvent.SendEvent(CollectEventType.SellCar, "CarId", sellCarId.ToString());
	}

	/// <summary>
	/// 掉落免费车
	/// </summary>
	void JudgeDropFreeCar() {
		//离线时间戳
		int carCount = Mathf.RoundToInt((int)(Util.DateTime2TimeStamp(DateTime.Now) - SingletonBase<PlayerData>.Instance.OfflineTS) / 20);
		DropFreeCar(carCount, CarBoxType.Free);
	}

	/// <summary>
	/// 掉落富裕车
	/// </summary>
	void JudgeDropRichCar() {
		// Sign-in boxes are used up before ad car boxes. Only as many drop as there are empty
		// slots, and the rest stays stored for the next call; DropSignInfCar takes the dropped
		// ones off the store before the drop raises this event again.
		if (SingletonBase<PlayerData>.Instance.SignInCarBoxNum > 0) {
			DropSignInfCar(SingletonBase<PlayerData>.Instance.SignInCarBoxNum, CarBoxType.Shop);
		} else if (SingletonBase<PlayerData>.Instance.CarBoxNum > 0) {
			int count = DropFreeCar(SingletonBase<PlayerData>.Instance.CarBoxNum, CarBoxType.Car, true);
			// Only the boxes that actually dropped are taken off the stored count.
			SingletonBase<PlayerData>.Instance.CarBoxNum -= count;
		}
	}

	int DropFreeCar(int carCount, CarBoxType boxType, bool isAds = false) {
		int emptyCount = SingletonBase<CarHelper>.Instance.GetNoHaveCarsLength();
		// Caps the request at the number of empty slots; 5 requested with 2 empty drops 2. A zero
		// or negative count drops nothing and returns as it is.
		carCount = carCount < emptyCount ? carCount : emptyCount;
		if (carCount > 0) {
			CreateFreeDropCar(carCount, boxType, isAds);
		}
		return carCount;
	}

	int DropSignInfCar(int carCount, CarBoxType boxType) {
		int emptyCount = SingletonBase<CarHelper>.Instance.GetNoHaveCarsLength();
		carCount = carCount < emptyCount ? carCount : emptyCount;
		if (carCount > 0) {
			SingletonBase<PlayerData>.Instance.SignInCarBoxNum -= carCount;
			CreateSignInDropCar(carCount, boxType);
		}
		return carCount;
	}

	private void Update() {
		// The Q and W keys switch auto merging on and off.
		if (Input.GetKeyDown(KeyCode.Q)) {
			ChangeIsAuto(true);
		}
		if (Input.GetKeyDown(KeyCode.W)) {
			ChangeIsAuto(false);
		}
	}

	public void ChangeIsAuto(bool result) {
		isAuto = result;
		if (isAuto) {
			// Cancelling first keeps repeated enabling from stacking schedules; the first run is
			// immediate and then every 2 seconds.
			CancelInvoke("AutoUpgradeCar");
			InvokeRepeating("AutoUpgradeCar", 0f, 2f);
		} else {
			CancelInvoke("AutoUpgradeCar");
		}
	}

	public void AutoUpgradeCar() {
		if (!Instance.gameObject.activeInHierarchy) {
			return;
		}
		MainPanel.Instance.CarOnClick(true);
		// Merges only the first equal pair found, with the later slot j moved onto the earlier
		// slot i; boxed slots and the top car (50), which merges no further, are skipped.
		for (int i = 0; i < seatParamList.Count - 1; i++) {
			if (seatParamList[i].carId > 0 && seatParamList[i].carId < 50 && seatParamList[i].boxId == 0) {
				for (int j = i + 1; j < seatParamList.Count; j++) {
					if (seatParamList[i].carId == seatParamList[j].carId && seatParamList[j].boxId == 0) {
						// A manual drag in progress is cancelled: its drag car goes back to the
						// pool and its source slot is restored.
						if (moveCar != null && moveCar.gameObject.activeInHierarchy) {
							uiPool.Despawn(moveCar.transform);
							seatItemList[sIndex].SetActive(false);
						}
						if (isPutDown) {
							isPutDown = false;
							for (int k = 0; k < seatItemList.Count; k++) {
								seatItemList[k].HideCellTip();
							}
						}
						// isActive blocks new drags during the 0.5-second move, and isDrag false
						// makes OnDrag ignore the pointer.
						isActive = true;
						isDrag = false;
						eIndex = i;
						sIndex = j;
						seatItemList[sIndex].SetActive(true);
						Transform carTran = uiPool.Spawn("CarItem", transform);
						carTran.localScale = Vector3.one;
						carTran.SetAsLastSibling();
						moveCar = carTran.GetComponent<CarItem>();
						moveCar.Init(seatParamList[sIndex]);
						carTran.position = seatItemList[sIndex].transform.position;
						// On arrival the completion restores the drag flags and runs the same
						// merge as a manual drop, using sIndex and eIndex; these stay unchanged
						// because OnBeginDrag returns early while isActive is set.
						carTran.DOMove(seatItemList[eIndex].transform.position, 0.5f).OnComplete(() => {
							seatItemList[sIndex].SetActive(false);
							uiPool.Despawn(carTran);
							isActive = false;
							isDrag = true;
							UpgradeCar(false);
						});
						return;
					}
				}
			}
		}
	}

	void ShowUpgradeTip() {
		if (isAuto) {
			return;
		}

		int autoSIndex = -1, autoEIndex = -1;
		List<int> sList = new List<int>();
		List<int> eList = new List<int>();
		// For each slot below the top car (50), only its first later match is kept; the hint then
		// shows the pair with the highest car id, and ties go to the earliest slot.
		for (int i = 0; i < seatParamList.Count - 1; i++) {
			if (seatParamList[i].carId > 0 && seatParamList[i].carId < 50 && seatParamList[i].boxId == 0) {
				for (int j = i + 1; j < seatParamList.Count; j++) {
					if (seatParamList[i].carId == seatParamList[j].carId && seatParamList[j].boxId == 0) {
						sList.Add(i);
						eList.Add(j);
						break;
					}
				}
			}
		}
		int bestCarId = 0;
		// Example: slots 0 and 3 hold id 5 and slots 1 and 2 hold id 8, giving pairs (0,3) and
		// (1,2); id 8 wins, so the finger moves from slot 2 to slot 1.
		for (int i = 0; i < sList.Count; i++) {
			if (seatParamList[sList[i]].carId > bestCarId) {
				bestCarId = seatParamList[sList[i]].carId;
				autoSIndex = sList[i];
				autoEIndex = eList[i];
			}
		}
		if (autoSIndex >= 0 && autoEIndex >= 0) {
			finger.SetActive(true);
			finger.transform.position = seatItemList[autoEIndex].transform.position;
			// The finger loops until HideUpgradeTip kills the tween.
			fingerTwn = finger.transform.DOMove(seatItemList[autoSIndex].transform.position, 1f).SetLoops(-1);
		}
	}

	void HideUpgradeTip() {
		finger.SetActive(false);
		fingerTwn.Kill(false);
	}

	/// <summary>
	/// Called externally each frame; deltaTime must be in seconds to match the 20-second drop
	/// timer.
	/// </summary>
	public void OnUpdate(float deltaTime) {
		UpdateFreeDropCar(deltaTime);
		UpdateCarEarn(deltaTime);
	}

	void UpdateFreeDropCar(float deltaTime) {
		m_CurDropCarTime -= deltaTime;
		if (m_CurDropCarTime <= 0) {
			m_CurDropCarTime = 20f;
			// A full grid still restarts the 20-second timer, but the skipped tick does not count
			// toward the fourth-drop Rich box.
			if (SingletonBase<CarHelper>.Instance.GetNoHaveCarsLength() == 0) {
				return;
			}
			freeCarBoxNumber++;
			if (freeCarBoxNumber > 3) {
				freeCarBoxNumber = 0;
				if (isAuto) {
					CreateFreeDropCar(1, CarBoxType.Free);
				} else {
					CreateFreeDropCar(1, CarBoxType.Rich);
				}
			} else {
				CreateFreeDropCar(1, CarBoxType.Free);
			}
		}
	}

	void UpdateCarEarn(float deltaTime) {
		for (int i = 0; i < seatItemList.Count; i++) {
			seatItemList[i].OnUpdate(deltaTime);
		}
	}

	/// <summary>
	/// 创建掉落车
	/// </summary>
	public void CreateFreeDropCar(int carCount, CarBoxType boxType, bool isAds = false) {
		for (int i = 0; i < carCount; i++) {
			//随机获取一个空格子
			int seatIndex = SingletonBase<CarHelper>.Instance.GetRandomSeatIndex();
			int carId = SingletonBase<CarHelper>.Instance.GetFreeDropCarId(isAds);
			// Only positive ids make a box, so carCount is an upper bound on the number of boxes.
			if (carId > 0) {
				CreateCarBox(seatIndex, boxType, carId);
			}
		}
	}

	/// <summary>
	/// 获取签到宝箱车
	/// </summary>
	public void CreateSignInDropCar(int carCount, CarBoxType boxType) {
		for (int i = 0; i < carCount; i++) {
			//随机获取一个空格子
			int seatIndex = SingletonBase<CarHelper>.Instance.GetRandomSeatIndex();
			int carId = SingletonBase<PlayerData>.Instance.SignInCarId;
			if (carId > 0) {
				CreateCarBox(seatIndex, boxType, carId);
			}
		}
		// Raised again so the sign-in boxes left over, or then the ad boxes, can use any slots
		// still empty.
		EventManager.Trigger("JudgeDropRichCar");
	}

	/// <summary>
	/// 创建宝箱
	/// </summary>
	void CreateCarBox(int seatIndex, CarBoxType boxType, int carId) {
		string itemName = "FreeBoxItem";
		switch (boxType) {
			case CarBoxType.Free:
				itemName = "FreeBoxItem";
				break;
			case CarBoxType.Car:
				itemName = "CarBoxItem";
				break;
			case CarBoxType.Shop:
				itemName = "ShopBoxItem";
				break;
			case CarBoxType.Rich:
				itemName = "RichBoxItem";
				break;
		}
		// The box is spawned as a child of the slot, centred on it.
		Transform boxTran = uiPool.Spawn(itemName, seatItemList[seatIndex].transform);
		boxTran.localScale = Vector3.one;
		boxTran.localPosition = Vector3.zero;
		BoxItem box = boxTran.GetComponent<BoxItem>();

		// A Rich box carries no car, so the slot's car id is left as it was.
		if (boxType != CarBoxType.Rich) {
			seatParamList[seatIndex].carId = carId;
		}

		// boxId holds the box type's integer value; drags, merges and hints treat boxId > 0 as a
		// blocked slot.
		seatParamList[seatIndex].boxId = (int)boxType;
		box.Init(seatIndex, boxType);
	}

	/// <summary>
	/// 打开宝箱
	/// </summary>
	public void OpenBox(int seatIndex, Transform boxTran, CarBoxType boxType) {
		uiPool.Despawn(boxTran);
		seatParamList[seatIndex].boxId = 0;
		// Only boxes that carry a car reveal it in the view and announce it.
		if (boxType != CarBoxType.Rich) {
			seatItemList[seatIndex].ChangeCarId(false);
			EventManager.Trigger("GetNewCar", seatParamList[seatIndex].carId);
		}
		// The sound plays only while the panel's parent is active.
		if (transform.parent.gameObject.activeSelf) {
			AudioManager.Instance.PlaySound(SoundName.Merge);
		}
	}

	/// <summary>
	/// 购买指定车
	/// </summary>
	public void BuyCar(int carId) {
		// Places the car directly in a slot without a box, then may offer a free level-up for it.
		int seatIndex = SingletonBase<CarHelper>.Instance.GetRandomSeatIndex();
		seatParamList[seatIndex].carId = carId;
		seatItemList[seatIndex].ChangeCarId(true);
		CheckNeedShowBuyCarFreeLevelUp(seatIndex);
		EventManager.Trigger("GetNewCar", carId);
		SingletonBase<PlayerData>.Instance.AddBuyCount(carId, 1);
		EventManager.Trigger("MostEffectiveCar");
		EventManager.Trigger("CarBuyCount" + carId);
	}

	/// <summary>
	/// 购物界面购买指定车
	/// </summary>
	public void ShopBuyCar(int carId) {
		int seatIndex = SingletonBase<CarHelper>.Instance.GetRandomSeatIndex();
		// Shop purchases arrive inside a Shop box rather than as a bare car.
		CreateCarBox(seatIndex, CarBoxType.Shop, carId);
		CheckNeedShowBuyCarFreeLevelUp(seatIndex);
		SingletonBase<PlayerData>.Instance.AddBuyCount(carId, 1);
		EventManager.Trigger("MostEffectiveCar");
	}

	void CheckNeedShowBuyCarFreeLevelUp(int seatIndex) {
		if (isAuto) {
			return;
		}
		// An offer needs MaxCarId of at least 7 and either no earlier offer or a gap of at least
		// 37 timestamp units since the last one.
		if (SingletonBase<PlayerData>.Instance.MaxCarId >= 7) {
			long ts = SingletonBase<PlayerData>.Instance.LastFreeCarUpgradeTS;
			float dTime = Util.DateTime2TimeStamp(DateTime.Now) - ts;
			if (ts <= 0 || dTime >= 37f)
			{
				int carId = SingletonBase<PlayerData>.Instance.MaxCarId;
				//获取购买车最高级别
				int upCarId = SingletonBase<CarData>.Instance.GetUnLockBuyGoldLevel(carId);
				int curCarId = seatParamList[seatIndex].carId;
				//当前购买车等级与最高级别差
				int upLevel = (upCarId - curCarId);
				if (upLevel == 0) {
					return;
				}
				//差级小于5，说明差距并不大，且有一定概率弹窗
				if (upLevel <= 5 && UnityEngine.Random.Range(0, 10000) < SingletonBase<FreeCarLevelUpData>.Instance.GetChance(upLevel)) {
					if (BuildSetting.Instance.ADShowType == TestType.B) {
						// Only the ad path records the offer time, before the ad plays.
						SingletonBase<PlayerData>.Instance.LastFreeCarUpgradeTS = Util.DateTime2TimeStamp(DateTime.Now);
						adSeatIndex = seatIndex;
						adUpCarId = upCarId;
						MonoSingletonBase<AdManager>.Instance.PlayerAD(AdType.FreeCarLevelUp, VideoCallBack);
						CollectInfoEvent.SendEvent(CollectEventType.AD_FreeCarLevelUp_Click);
					} else {
						FreeCarLevelUpPanel.Instance.SetData(curCarId, upCarId, seatIndex);
						MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.FreeCarLevelUpPanel);
					}
				}
			}
		}
	}

	public void BuyCarFreeLevelUp(int seatIndex, int upCarId) {
		// The id is stored even on a boxed slot; the view is left alone because the box hides it,
		// and OpenBox refreshes it later.
		seatParamList[seatIndex].carId = upCarId;
		if (seatParamList[seatIndex].boxId > 0) {
			return;
		}
		seatItemList[seatIndex].ChangeCarId(false);
	}

	void VideoCallBack(bool result, bool isLoadFail) {
		if (result) {
			// The panel shows the slot's id before BuyCarFreeLevelUp raises it to adUpCarId.
			FreeCarLevelUpPanel.Instance.SetData(seatParamList[adSeatIndex].carId, adUpCarId, adSeatIndex);
			MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.FreeCarLevelUpPanel);
			BuyCarFreeLevelUp(adSeatIndex, adUpCarId);
			CollectInfoEvent.SendEvent(CollectEventType.FreeCarLevelUp, "CarId", adUpCarId.ToString());
			CollectInfoEvent.SendEvent(CollectEventType.AD_FreeCarLevelUp);
		} else {
			TipsPanel.Instance.ShowTips(SingletonBase<LanguageData>.Instance.GetText("Tips14"));
		}
	}
}

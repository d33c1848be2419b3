/*
 * A popup that shows a message or reward icons and closes itself either on a primary mouse click
 * or after a timeout. Each setter arms it by setting the shared flags `run`, `eventRun` and
 * `isKeepPlayTime`, plus `StartTime`, and may add an `OnClose` handler. `Update` then polls those
 * flags every frame. Closing destroys the GameObject unless `DontDestoryGameObject` is set, raises
 * `OnClose` and clears the Android back-button reward hook. Delayed `Invoke` calls later clear
 * `isKeepPlayTime`, reveal the touch button or force `DestoryPop`.
 */
using UnityEngine;

public class MsgPop : MonoBehaviour {
	public delegate void OnCloseEventHandler();
	/// <summary>
	/// Handlers accumulate, because every setter that takes `close` uses `+=`. Calling setters
	/// twice therefore runs both handlers on close.
	/// </summary>
	public event OnCloseEventHandler OnClose;

	/// <summary>
	/// This is the base of the timeout check in `Update`. Click-only setters leave it at 0 because
	/// they also set `eventRun`, which skips that check.
	/// </summary>
	private float StartTime;
	/// <summary>
	/// The popup closes in the first frame where `Time.time &gt; StartTime + showTime`. For
	/// example, with `StartTime` 10 and the default 3, it closes once time passes 13.
	/// </summary>
	public float showTime = 3f;
	/// <summary>
	/// `Update` does nothing until a setter sets this. Closing never clears it.
	/// </summary>
	private bool run;
	/// <summary>
	/// When true, the timed close is skipped and only a click can close the popup.
	/// </summary>
	private bool eventRun;

	//키 값떼고 계속 재생 켜져있는 상태
	private bool isKeepPlayTime;
	//파괴하지 않는경우(비활성화한 경우고 게임오브젝트 끝에서 풀하는 오브젝트가 아닌경우)
	private bool DontDestoryGameObject;
	/// <summary>
	/// This is the child named "TouchScreen". It is kept hidden until `itemPopTouchAppearTime` has
	/// passed.
	/// </summary>
	private GameObject ItemPopTouchBtn;
	private float PoweredExitTime;
	
	// exp 보상 획득으로 인한 리워드 팝업일 때
	public void MakeRewardPop(CommmonItem item, CommmonItem item2, float itemPopTouchAppearTime, OnCloseEventHandler close, float _PoweredExitTime) {
		// Runs the four-argument overload first to fill the children and arm the flags. The
		// scheduled `DestoryPop` then closes the popup whether or not the user clicked.
		MakeRewardPop(item, item2, itemPopTouchAppearTime, close);
		PoweredExitTime =  _PoweredExitTime;
		Invoke("DestoryPop", PoweredExitTime);
	}
	
	// mission success 후 팝업일 때
	public void MakeRewardPop(CommmonItem item, CommmonItem item2, float itemPopTouchAppearTime, OnCloseEventHandler close) {
		// By default this finds only active transforms, and it includes this object's own
		// transform.
		Transform [ ] childs = gameObject.GetComponentsInChildren<Transform>();

		ExploreRunData expObj = QueryDataManager.exploreRunData;

		AudioController.PlayEx(SoundNameExtern.weapon_result);

		// Children are matched by exact name. "Center" and "Left" both show `item` and "Right"
		// shows `item2`, and names that are absent are simply skipped. This lets one method fill
		// either a single-reward or a two-reward layout.
		foreach (Transform tr in childs) {
			if(tr.name.Equals("Center")){
				Extensions.LoadBaseCommonItem(item, tr.gameObject);
			}else if(tr.name.Equals("Center_label")){
				UILabel l = tr.gameObject.GetComponent<UILabel>();
				Extensions.SetBaseCommonItemLabel(item, l);
			}else if(tr.name.Equals("TouchScreen")){
				ItemPopTouchBtn = tr.gameObject;
				ItemPopTouchBtn.SetActive(false);
				Invoke("ItemPopTouchEnable", itemPopTouchAppearTime);
			}else if(tr.name.Equals("LeftReward")){
				Extensions.LoadBaseCommonItem(item, tr.gameObject);
			}else if(tr.name.Equals("RightReward")){
				Extensions.LoadBaseCommonItem(item2, tr.gameObject);
			}else if(tr.name.Equals("Left_label")){
				UILabel l = tr.gameObject.GetComponent<UILabel>();
				Extensions.SetBaseCommonItemLabel(item, l);
			}else if(tr.name.Equals("Right_label")){
				UILabel l = tr.gameObject.GetComponent<UILabel>();
				Extensions.SetBaseCommonItemLabel(item2, l);
			}
		}

		// `KeepTime` equals the touch-button delay, so clicks start closing the popup at the
		// moment the button appears. The `info` type plays no extra sound.
		setNotAutoDel(close, itemPopTouchAppearTime, MSG_POP_TYPE.info);

		// The back button closes through `DestoryPop`, and every close path clears this hook
		// again.
		AppExitForAndroid.SetOnBackBtnReward(DestoryPop);
	}

	void ItemPopTouchEnable() {
		ItemPopTouchBtn.SetActive(true);
	}

	/// <summary>
	/// Only `Warning` plays a sound; `error` and `info` do nothing.
	/// </summary>
	void PopTypeProc(MSG_POP_TYPE _type) {
		if (_type == MSG_POP_TYPE.error) {


		}else if (_type == MSG_POP_TYPE.Warning) {
			AudioController.PlayEx(SoundNameExtern.get_item_c);
		}else if (_type == MSG_POP_TYPE.info) {
			
			
		}
	}
	
	/// <summary>
	/// Closes after `showTime`, or earlier on any click, because `isKeepPlayTime` is false.
	/// </summary>
	public void setMessage(string msg, MSG_POP_TYPE _popType) {
		DontDestoryGameObject = false;

		// Writes into the first `UILabel` found under this object. `msg` is used without a null
		// check here.
		transform.GetComponentInChildren<UILabel>().text = msg;
		run = true;
		StartTime = Time.time;
		eventRun = false;
		isKeepPlayTime = false;

		PopTypeProc(_popType);
	}

	public void setMessage(string msg, MSG_POP_TYPE _popType, OnCloseEventHandler close) {
		DontDestoryGameObject = false;

		transform.GetComponentInChildren<UILabel>().text = msg;
		run = true;
		StartTime = Time.time;
		eventRun = false;
		isKeepPlayTime = false;
		OnClose += close;

		PopTypeProc(_popType);
	}

	// 클릭해야 팝업팝 되고 해당 시간이 지나면 강제로 삭제한다.
	public void setNotAutoDel(OnCloseEventHandler close, float KeepTime, MSG_POP_TYPE _popType) {
		DontDestoryGameObject = false;

		run = true;
		eventRun = true;
		StartTime = 0f;
		isKeepPlayTime = true;
		OnClose += close;

		PopTypeProc(_popType);

		Invoke("CallKeepTimeOff", KeepTime);
	}

	// 클릭해야 팝업팝 되고 해당 시간이 지나면 강제로 삭제한다.
	public void setNotAutoDel(string msg, OnCloseEventHandler close, float KeepTime, MSG_POP_TYPE _popType) {
		DontDestoryGameObject = false;

		if (msg != null)
			transform.GetComponentInChildren<UILabel>().text = msg;
		run = true;
		eventRun = true;
		StartTime = 0f;
		isKeepPlayTime = true;
		OnClose += close;

		PopTypeProc(_popType);

		Invoke("CallKeepTimeOff", KeepTime);
	}

	// 클릭해야 팝업팝 되고 클릭 전에는 로그 삭제 금지
	public void setMessageNotAutoDel(string msg, OnCloseEventHandler close, MSG_POP_TYPE _popType) {
		DontDestoryGameObject = false;

		if (msg != null)
			transform.GetComponentInChildren<UILabel>().text = msg;
		run = true;
		eventRun = true;
		StartTime = 0f;
		isKeepPlayTime = false;
		OnClose += close;

		PopTypeProc(_popType);
	}

	//비활성화해도 유지하게 
	public void setMessageNotAutoDelDontDestory(string msg, OnCloseEventHandler close, MSG_POP_TYPE _popType) {
		DontDestoryGameObject = true;

		if (msg != null)
			transform.GetComponentInChildren<UILabel>().text = msg;
		run = true;
		eventRun = true;
		StartTime = 0f;
		isKeepPlayTime = false;
		OnClose += close;

		PopTypeProc(_popType);
	}

	/// <summary>
	/// A null `msg` keeps the label's current text.
	/// </summary>
	public void setMessageAutoDel(string msg, OnCloseEventHandler close, MSG_POP_TYPE _popType) {
		DontDestoryGameObject = false;

		if (msg != null)
			transform.GetComponentInChildren<UILabel>().text = msg;
		run = true;
		eventRun = false;
		StartTime = Time.time;
		isKeepPlayTime = false;
		OnClose += close;

		PopTypeProc(_popType);
	}
	
	// 로그 출력 보여준 시간 지나면 삭제
	public void setMessageAutoDel(MSG_POP_TYPE _popType) {
		DontDestoryGameObject = false;

		run = true;
		eventRun = false;
		StartTime = Time.time;
		isKeepPlayTime = false;

		PopTypeProc(_popType);
	}

	/// <summary>
	/// `isKeepPlayTime` is never cleared here, so clicks are ignored and only the `PlayTime`
	/// timeout closes the popup. It also overwrites `showTime`.
	/// </summary>
	public void setMessageAutoDelKeepPlayTime(OnCloseEventHandler close, float PlayTime, MSG_POP_TYPE _popType) {
		DontDestoryGameObject = false;

		isKeepPlayTime = true;
		run = true;
		eventRun = false; // 스스로 삭제
		StartTime = Time.time;
		showTime = PlayTime;
		OnClose += close;

		PopTypeProc(_popType);
	}

	/// <summary>
	/// Fills the children of the passed `RewardPop`, not of this object. Clicks are blocked for 0.4
	/// s and the popup then auto-closes after `showTime`. No sound is played, and
	/// `DontDestoryGameObject` keeps whatever value it already has.
	/// </summary>
	public void SetMonClearReward(MonsterClearReward reward, GameObject RewardPop, OnCloseEventHandler close, MSG_POP_TYPE _popType) {
		float KeepTime = 0.4f;

		Transform[] childs = RewardPop.GetComponentsInChildren<Transform>();

		// `battle_help` fills the centre slot and `battle_mon_clear` fills the left and right
		// slots. Any other type fills nothing.
		if (reward.RewardType == MonClearRewardType.battle_help) {
			foreach (Transform tr in childs) {
				if(tr.name.Equals("Center")){
					Extensions.SetWepIcon(reward.WeaponInfo_1, tr.gameObject, false, false, true, true, false, 1, reward.isLegendryWep_1);
				}else if(tr.name.Equals("Center_label")){
					tr.GetComponent<UILabel>().text = reward.WeaponInfo_1.name;
				}
			}

		}else if (reward.RewardType == MonClearRewardType.battle_mon_clear) {
			foreach (Transform tr in childs) {
				if(tr.name.Equals("LeftReward")){
					Extensions.SetWepIcon(reward.WeaponInfo_1, tr.gameObject, false, false, true, true, false, 1, reward.isLegendryWep_1);
				}else if(tr.name.Equals("RightReward")){
					Extensions.SetWepIcon(reward.WeaponInfo_2, tr.gameObject, false, false, true, true, false, 1, reward.isLegendryWep_2);
				}else if(tr.name.Equals("Left_label")){
					tr.GetComponent<UILabel>().text = reward.WeaponInfo_1.name;
				}else if(tr.name.Equals("Right_label")){
					tr.GetComponent<UILabel>().text = reward.WeaponInfo_2.name;
				}
			}
		}

		run = true;
		eventRun = false;
		StartTime = Time.time;
		OnClose += close;

		// 시간제한으로 닫기 올 설정
		isKeepPlayTime = true;

		Invoke("CallKeepTimeOff", KeepTime);
	}

	void Update()
	{
		if(run)
		{
			if(Input.GetMouseButtonDown(0) && !isKeepPlayTime)
			{
				// `DestroyObject` defers destruction to the end of the frame, so `OnClose` still
				// runs on a live object.
				if(!DontDestoryGameObject)
					DestroyObject(gameObject);

				if(OnClose!=null)
					OnClose();

				AppExitForAndroid.ClearOnBackBtnWepReward();
			}
			else if(!eventRun && Time.time > StartTime + showTime)
			{
				// This is the timed close, reached only when `eventRun` is false and no click
				// arrived this frame.
				if(!DontDestoryGameObject)
					DestroyObject(gameObject);

				if(OnClose!=null)
					OnClose();

				AppExitForAndroid.ClearOnBackBtnWepReward();
			}	
		}
	}


	//리워드에서 뜬 팝업 자체적으로 삭제시 사용
	void DestoryPop(){
		      
		// This close ignores `DontDestoryGameObject` and `isKeepPlayTime`.
		DestroyObject(gameObject);
		if(OnClose!=null)
			OnClose();

		AppExitForAndroid.ClearOnBackBtnWepReward();

	}

	/// <summary>
	/// Re-enables click-to-close once the keep time has run out.
	/// </summary>
	void CallKeepTimeOff() {
		isKeepPlayTime = false;
	}
}

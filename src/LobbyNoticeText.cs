/*
 * Shows one voiced character line in a lobby notice box. SetLobbyNoticeText reads the lobby notice
 * flags and turns each one that is set into a text group, using NONE when no flag is set.
 * SetNoticeText then picks a group and a matching line, plays the animation and voice, and clears
 * the group list so the next call starts empty. The out tween is enabled after MaxShowTime
 * seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class LobbyNoticeText : MonoBehaviour
{
	#region Public Varible

	public GameObject label;
	public GameObject AniGameObject;
	public GameObject NoticeBox;
	public TweenPosition tweenOut;	
	/// <summary>
	/// Seconds the line stays up before the out tween starts.
	/// </summary>
	public float MaxShowTime = 3.5f;

	#endregion

	#region Private Varible

	/// <summary>
	/// Refilled by DataManager for the current character type on each SetLobbyNoticeText call.
	/// </summary>
	private List<SayAndSndData> SayAndSndDataList = new List<SayAndSndData>();
	/// <summary>
	/// Never empty when SetNoticeText runs, because SetLobbyNoticeText adds NONE when no flag is
	/// set.
	/// </summary>
	private List<SayAndSndTextGroup> ShowTextGroup = new List<SayAndSndTextGroup>();

	#endregion

	#region Public Var
			
	public void SetLobbyNoticeText()
	{		
		NoticeBox.SetActive (true);
		 // 讀取說的話
		DataManager.LoadSayAndSndData(ref SayAndSndDataList, GPlayer.CharTypeIdx, false);
		// 依通知狀態加入要顯示的群組
		if (QueryDataManager.menuNoticeData.isMonster) { // 判斷有沒有野怪
				ShowTextGroup.Add(SayAndSndTextGroup.MONSTER_APPEAR);
		}
		if (QueryDataManager.menuNoticeData.isfriendwaiting) { //判斷有沒有朋友在等待
				ShowTextGroup.Add(SayAndSndTextGroup.FRIEND_INVITE);
		}
		if (QueryDataManager.menuNoticeData.isMaileBoxNotice) {
				ShowTextGroup.Add(SayAndSndTextGroup.GIFT); 
		}
										
		if (QueryDataManager.menuNoticeData.isremainstatuspoint) {
				ShowTextGroup.Add(SayAndSndTextGroup.LEVEL_UP); 
		}
		if (QueryDataManager.menuNoticeData.isCollect){
				ShowTextGroup.Add(SayAndSndTextGroup.COLLECTED); 
		}
		if (ShowTextGroup.Count == 0){
				ShowTextGroup.Add(SayAndSndTextGroup.NONE);
		}
		SetNoticeText();
	}

	#endregion	
	
	#region Private Var
	
	private void SetNoticeText()
	{
		var LobbyNoticeList = new List<SayAndSndData>();
		//打亂顯示的順序
		ShowTextGroup.ShuffleList();


		if (SayAndSndDataList.Count > 0){

			// Range with integer bounds returns 0 to 99, so values below 40 give a 40 percent
			// chance of swapping every group for NONE.
			int Random_none = UnityEngine.Random.Range(0,100);
			//機率式出現NONE群組
			if (Random_none < 40){
				ShowTextGroup.RemoveRange(0,ShowTextGroup.Count);
				ShowTextGroup.Add(SayAndSndTextGroup.NONE);
				}
			SayAndSndDataList.ShuffleList();
			
		}		
		// Only the first group after shuffling is used. For example, groups GIFT and LEVEL_UP
		// shuffled to LEVEL_UP first show only LEVEL_UP lines.
		LobbyNoticeList = SayAndSndDataList.FindAll (delegate(SayAndSndData obj){
							return obj.GroupIdx == ShowTextGroup[0];
						});
		
		// With no matching line, nothing is shown or scheduled and the notice box stays active.
		if (LobbyNoticeList.Count == 0){
			ShowTextGroup.RemoveRange(0,ShowTextGroup.Count);
			return;
		}
		// The match list is non-empty here, so the index below is valid.
		int text_rm = UnityEngine.Random.Range(0,LobbyNoticeList.Count);		
		AniGameObject.GetComponent<Animation>().Play();
		
		label.GetComponent<UILabel>().text = LobbyNoticeList[text_rm].msg;
		LobbyNoticeList[text_rm].sound_id.PlayCharVoice(gameObject,LobbyNoticeList[text_rm].useAssetbundle);
		// Cleared so groups do not pile up across calls.
		ShowTextGroup.RemoveRange(0,ShowTextGroup.Count);
		Invoke("DisAppear", MaxShowTime);
		
	}
	private void DisAppear()
	{
		tweenOut.enabled = true;		
	}
	private void DestoryNotice()
	{
		// Hides the whole box that SetLobbyNoticeText turned on.
		NoticeBox.SetActive (false);
	}
	#endregion
}

/*
 * Keeps the player's session state in static fields that any code can read. The SetPlayerData
 * overloads each overwrite a different subset of these fields and leave the rest untouched.
 * Counters, their maximums and their remaining recharge times are stored exactly as given, with no
 * checks between them. LoadPlayerBasicInfoValue parses a pipe-delimited table from an asset bundle
 * once into playerBasicInfoValue, and later calls reuse that object.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HaveSpirite
{
	public int getOrder;
	public int unique_idx;
}

public static class GPlayer  {
	public static GameStartStep gameStarStep = GameStartStep.Tutorial_Step_Done_2;
	/// <summary>
	/// Null until LoadOptionData runs, so option readers need that call first.
	/// </summary>
	public static OptSound optSnd = null;
	public static int CharTypeIdx;
	public static int CurrentLevel;
	public static int CurrentSoul;
	public static int CurrentMaxSoul;
	public static int LvupGetSoul;
	public static int FriendGetSoul;
	
	public static int CurrentStmina;
	public static int CurrentMaxStmina;
	public static int LvupGetStmina;
	public static int FriendGetStmina;
	
	public static int CurrentFriendCnt;
	public static int CurrentMaxFriendCnt;
	
	public static int GameaAreement;
	
	public static int LastLoginInTime;
	public static int RemainStminaTime;
	public static int RemainSoulTime;

	public static bool isUseBasicPoint = false;
	public static int SoultemCnt;
	public static int StminaitemCnt;
	public static int GachaPointCnt;



	public static int CurInvenWepCount;

	public static int CurHonorPoint;

	/// <summary>
	/// One shared instance: SetHaveSpiriteList refills it in place rather than replacing it, so
	/// references to this list held elsewhere stay current.
	/// </summary>
	public static List<HaveSpirite> HaveSpiriteList = new List<HaveSpirite>();

	public static int TutorailGachaCount = 1;
	public static bool TutorialGachaDone = false;
	public static bool isInvenEditGo = false;
	public static bool tutorial_Inven_Edit_done = false;
	public static bool isLoginFirst = false;
	public static bool isShowNewWepinfoWebView = false;
	public static bool isMonsterAppear = false;
	public static bool isInvenEditShowSpiritePop = false;

	public static string LoginKey;
	public static int UserNo;

	public static int craftingpricesalerate = 0;
	public static int sellpriceincreaserate = 0;
	public static string MyGrade;
	
	public static string PathchFileListURL;
	public static string ServerMaintenanceURL;
	public static string ServerMaintenanceInfoText;

	public static string KakaoNickName = null;
	public static string hashedTalkUserId = null;
	public static string userId = null;
	public static string profileImageUrl = null;
	public static string countryIso = null;
	public static bool messageBlocked = false;

	public static string GameNickName;
	public static int curExp;
	public static int MaxExp;
	public static int Gold;
	public static int RHGOLD_Cnt;

	public static int FreeTicketCnt;

	public static int RemainPosionCapsuleTime;

	public static int SoulPowerUpItemCount;
	public static int MaxSoulPowerUpItemCount;

	public static string invenEdit_SortTypeFileName = "iigh0a";
	public static string GrateBattle_SortTypeFileName = "iggr0a";
	public static string sell_SortTypeFileName = "ssf0b";
	public static string baseSelect_SortTypeFileName = "bds0z";
	public static string stufff_SortTypeFileName = "gh18a";
	public static string review_link = null;

	/// <summary>
	/// Stays null until LoadPlayerBasicInfoValue loads it, and then keeps that asset.
	/// </summary>
	public static TextAsset playerbasicInfovalueText = null;

	public static string VipInfo_Url;

	public static int spirite_Idx = 0;

	/// <summary>
	/// One row of the basic-value table; LoadPlayerBasicInfoValue fills the fields in column order.
	/// </summary>
	public class PlayBasicInfoValue
	{
		public int StminaTimeRule;
		public int StminaChargeValue;
		public int SoulTimeRule;
		public int SoulChargeValue;
		public int PoisonCapsuleTime;
		public int PoisonCapsuleChargeValue;
		public int MaxInvenWepCount;
		public int MaxSlotCount;
		public int MaxStuffCount;
		public int MaxSoulPotion;
		public int MaxStminaPotion;
		public int MaxPowerUpStone;
		public float MaxSpiriteValue;
	}

	/// <summary>
	/// Null until LoadPlayerBasicInfoValue runs; a non-null value marks the table as loaded, so
	/// only setting it back to null lets a later call parse again.
	/// </summary>
	public static PlayBasicInfoValue playerBasicInfoValue;



	public static int VipFireValue = 0;
	public static int VipSunderValue = 0;
	public static int VipWindValue = 0;

	public static void SetVipSpiriteType(int fire, int sunder, int Wind)
	{
		VipFireValue = fire;
		VipSunderValue = sunder;
		VipWindValue = Wind;
	}

	public static void LoadOptionData()
	{
		optSnd = Extensions.LoadOptionData();
	}

	public static string getPlayerLoginID()
	{
		string UserId = null;

		UserId = LoginMoudle.Instance.getLoginModule_UserId();

		return UserId;
	}

	public static string getPlayerUUID()
	{
		string UserId = null;

		UserId = DeviceUtil.getUUID();

		return UserId;
	}
	
	/// <summary>
	/// Overwrites name, experience and both currency counts; it is the only overload whose first
	/// argument is a string.
	/// </summary>
	public static void SetPlayerData(string _GameNickName, int _curExp, int _MaxExp, int _Gold, int _RHGOLD_Cnt)
	{
		GameNickName = _GameNickName;
		curExp = _curExp;
		MaxExp = _MaxExp;
		Gold = _Gold;
		RHGOLD_Cnt = _RHGOLD_Cnt;
	}
	/// <summary>
	/// The parameters share the fields' names, so the GPlayer. prefix is what sends each value to
	/// the static field; without it each parameter would be assigned to itself.
	/// </summary>
	public static void SetPlayerData(int CharTypeIdx, int CurrentMaxSoul, int CurInvenWepCount)
	{
		GPlayer.CharTypeIdx = CharTypeIdx;
		GPlayer.CurrentMaxSoul = CurrentMaxSoul;
		GPlayer.CurInvenWepCount = CurInvenWepCount;
	}

	/// <summary>
	/// Stores all eighteen arguments, mapping FreeGachaTicketCnt to FreeTicketCnt and Cur_Gold to
	/// Gold. Fields not listed, such as curExp, RemainPosionCapsuleTime and the power-up item
	/// counts, keep their old values.
	/// </summary>
	public static void SetPlayerData18( int CharTypeIdx, int CurrentLevel, int CurrentSoul, int CurrentMaxSoul, 
	                               						int CurrentStmina, int CurrentMaxStmina, int CurrentFriendCnt, int CurrentMaxFriendCnt,
	                               						int RemainStminaTime, int RemainSoulTime, int SoultemCnt, int StminaitemCnt,
	                               						int GachaPointCnt, int RHGOLD_Cnt, bool isMonsterAppear, int FreeGachaTicketCnt,
	                               						int CurInvenWepCount, int Cur_Gold
	                               						)
	{
		GPlayer.CharTypeIdx = CharTypeIdx;
		GPlayer.CurrentLevel = CurrentLevel;
		GPlayer.CurrentSoul = CurrentSoul;
		GPlayer.CurrentStmina = CurrentStmina;
		GPlayer.CurrentFriendCnt = CurrentFriendCnt;
		GPlayer.CurrentMaxFriendCnt = CurrentMaxFriendCnt;
		GPlayer.RemainSoulTime = RemainSoulTime;
		GPlayer.RemainStminaTime = RemainStminaTime;

		GPlayer.CurrentMaxSoul = CurrentMaxSoul;
		GPlayer.CurrentMaxStmina = CurrentMaxStmina;
		GPlayer.StminaitemCnt = StminaitemCnt;
		GPlayer.SoultemCnt = SoultemCnt;
		GPlayer.GachaPointCnt = GachaPointCnt;
		GPlayer.RHGOLD_Cnt = RHGOLD_Cnt;
		GPlayer.isMonsterAppear = isMonsterAppear;

		GPlayer.CurInvenWepCount = CurInvenWepCount;
		Gold = Cur_Gold;
		FreeTicketCnt = FreeGachaTicketCnt;
	}

	public static void SetPlayerSpirite(int _idx)
	{
		spirite_Idx = _idx;
	}

	/// <summary>
	/// Clears the list, then copies each element, so HaveSpiriteList shares the HaveSpirite objects
	/// but not the list itself. Items added to the argument later do not appear here. Passing
	/// HaveSpiriteList itself empties it, because Clear runs before the copy.
	/// </summary>
	public static void SetHaveSpiriteList(List<HaveSpirite> HaveSpirite)
	{
		HaveSpiriteList.Clear();

		HaveSpirite.ForEach(obj =>
		                    {
			HaveSpiriteList.Add(obj);
		});


	}


	/// <summary>
	/// Refreshes soul and stamina values, their maximums, recharge timers and item counts, and
	/// leaves level, gold and inventory as they are.
	/// </summary>
	public static void SetPlayerData(int CurrentSoul, int CurrentMaxSoul, 
	                               int CurrentStmina, int CurrentMaxStmina,
	                               int RemainStminaTime, int RemainSoulTime, int SoultemCnt, int StminaitemCnt)
	{
		GPlayer.CurrentSoul = CurrentSoul;
		GPlayer.CurrentStmina = CurrentStmina;
		GPlayer.RemainSoulTime = RemainSoulTime;
		GPlayer.RemainStminaTime = RemainStminaTime;
		GPlayer.CurrentMaxSoul = CurrentMaxSoul;
		GPlayer.CurrentMaxStmina = CurrentMaxStmina;
		GPlayer.StminaitemCnt = StminaitemCnt;
		GPlayer.SoultemCnt = SoultemCnt;
	}
	/// <summary>
	/// Does the same as the eight-argument overload and also sets the capsule timer and the
	/// power-up item count and maximum.
	/// </summary>
	public static void SetPlayerData(int CurrentSoul, int CurrentMaxSoul, 
	                               int CurrentStmina, int CurrentMaxStmina,
	                               int RemainStminaTime, int RemainSoulTime, int SoultemCnt, int StminaitemCnt,
	                               int RemainPosionCapsuleTime,
	                               int SoulPowerUpItemCount, int MaxSoulPowerUpItemCount)
	{
		GPlayer.CurrentSoul = CurrentSoul;
		GPlayer.CurrentStmina = CurrentStmina;
		GPlayer.RemainSoulTime = RemainSoulTime;
		GPlayer.RemainStminaTime = RemainStminaTime;
		GPlayer.CurrentMaxSoul = CurrentMaxSoul;
		GPlayer.CurrentMaxStmina = CurrentMaxStmina;
		GPlayer.StminaitemCnt = StminaitemCnt;
		GPlayer.SoultemCnt = SoultemCnt;
		GPlayer.RemainPosionCapsuleTime = RemainPosionCapsuleTime;

		GPlayer.SoulPowerUpItemCount = SoulPowerUpItemCount;
		GPlayer.MaxSoulPowerUpItemCount = MaxSoulPowerUpItemCount;

	}
	/// <summary>
	/// Overwrites only gold and the inventory weapon count.
	/// </summary>
	public static void SetPlayerData(int curGold, int CurInvenWepCount)
	{
		Gold = curGold;
		GPlayer.CurInvenWepCount = CurInvenWepCount;
	}

	public static void LoadPlayerBasicInfoValue()
	{
		// Returns at once when the table is already parsed, so repeated calls do no bundle work.
		if(playerBasicInfoValue != null)
			return;

		playerbasicInfovalueText = LoadAB.Instance.GetBundleAssetTextAsset("PlayerBasicInfoValue");
		// Splitting on '\n' alone leaves a trailing '\r' on each line of a CRLF file. That is why
		// the blank-row test below also accepts "\r"; the number parsers accept the trailing white
		// space.
		string[] target = playerbasicInfovalueText.text.Split(new char[] { '\n' });

		// Created before the loop, so a table with no data rows still leaves a non-null object
		// with every field zero, and later calls will not retry.
		playerBasicInfoValue = new PlayBasicInfoValue();
		// Starts at 1 to skip the header line and stops before the last piece, the text after the
		// final newline. For "H\nA\nB\n" the split gives H, A, B and an empty piece, so rows A and
		// B are read.
		for(int i=1; i < target.Length-1; i++)
		{
			string[] temp = target[i].Split(new char[] { '|' });

			int index = 0;

			// A blank row ends parsing, and any rows after it are ignored.
			if(temp[index] == string.Empty || temp[index] == "\r")
			{
				break;
			}
			else if(temp[index].Equals("empty"))
			{
				// Rows whose first field is "empty" are skipped, and parsing goes on with the next
				// row.
				continue;
			}
			else
			{
				// Each data row overwrites every field, so when there are several rows, the last
				// one read sets the values. A non-numeric field throws FormatException and a short
				// row throws IndexOutOfRangeException. Either one leaves playerBasicInfoValue
				// partly filled but non-null.
				if(DevSetting.serverType == ServerType.CLIENT_ONNY)
				{
					playerBasicInfoValue.StminaTimeRule = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.StminaChargeValue = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.SoulTimeRule = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.SoulChargeValue = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.PoisonCapsuleTime = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.PoisonCapsuleChargeValue = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxInvenWepCount = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxSlotCount = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxStuffCount = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxSoulPotion = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxStminaPotion = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxPowerUpStone = System.Convert.ToInt32(temp[index++]);
					// Convert.ToSingle reads the decimal separator of the current culture.
					playerBasicInfoValue.MaxSpiriteValue = System.Convert.ToSingle(temp[index++]);
				}
				else
				{
					// Other servers' tables step over the capsule time column only.
					playerBasicInfoValue.StminaTimeRule = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.StminaChargeValue = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.SoulTimeRule = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.SoulChargeValue = System.Convert.ToInt32(temp[index++]);
					// PoisonCapsuleTime is not assigned here and keeps the 0 from the new object.
					index++;
					playerBasicInfoValue.PoisonCapsuleChargeValue = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxInvenWepCount = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxSlotCount = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxStuffCount = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxSoulPotion = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxStminaPotion = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxPowerUpStone = System.Convert.ToInt32(temp[index++]);
					playerBasicInfoValue.MaxSpiriteValue = System.Convert.ToSingle(temp[index++]);
				}
			}
		}
	}
}

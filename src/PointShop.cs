/*
 * A point-shop popup that lets the player buy items with honor points. MakeData must be called
 * first: it indexes the tagged buttons and UI elements by name, places one icon per item in a
 * horizontal row, and shows the first item. seq selects the current item. The arrow buttons change
 * seq and spring-scroll the icon row, and the buy button asks for confirmation, checks points
 * locally and sends a server request. After a reply with status 100, the point total and owned
 * count are updated locally.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using SimpleJSON;

public class PointShop : MonoBehaviour {


	#region Attribute

	private List<pointshopItem>			PointShopItemList	= new List<pointshopItem>();
	/// <summary>
	/// Index of the selected item in PointShopItemList. It starts at 0, and the arrow handling
	/// keeps it within 0 to Count-1.
	/// </summary>
	private int seq;

	/// <summary>
	/// Spacing between icons in local units, used both to place icons and to compute the scroll
	/// target.
	/// </summary>
	private int ItemWidth = 260;


	/// <summary>
	/// Keyed by GameObject name, so two tagged objects with the same name make Dictionary.Add
	/// throw.
	/// </summary>
	private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();


	private List<GameObject> ItemBox = new List<GameObject>();
	private SpringPosition itemTweenSpring;

	GameObject YesNoPop;
	#endregion

	#region public Method

	/// <summary>
	/// Order matters, because the dictionaries must be filled before Anchor_Item and the labels are
	/// looked up. The list must be non-empty, since SetItem reads index seq.
	/// </summary>
	public void MakeData(List<pointshopItem> _PointShopItemList){
		this.PointShopItemList = _PointShopItemList;
		RegistBtn();
		GetUIElementList();
		itemTweenSpring = UIElementDic["Anchor_Item"].GetComponent<SpringPosition>();

		LoadAllItem();
		SetItem();

	}

	#endregion

	#region private Method

	private void RegistBtn(){
		GameObject[] temp = GameObject.FindGameObjectsWithTag("bt_element");

		temp.ToList().ForEach(obj => {

			BtnObj.Add(obj.name, obj);
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});

		// The Android back button closes the shop.
		AppExitForAndroid.SetOnBackPopBtn(ExitPop);
	}

	private void GetUIElementList(){
		GameObject[] temp = GameObject.FindGameObjectsWithTag("element");
		temp.ToList().ForEach(obj => {
			
			UIElementDic.Add(obj.name, obj);
		});
	}


	private void SetItem(){
		// Every lookup uses the item at index seq, so this must be called again after seq changes.
		ItemSheet curitem = DataManager.ItemSheetList.Find(obj => obj.Idx == PointShopItemList[seq].idx);
		UIElementDic["Label_HaveCount"].GetComponent<UILabel>().text = string.Format("{0}", PointShopItemList[seq].havecount);
		UIElementDic["Label_ItemExplain"].GetComponent<UILabel>().text = string.Format("{0}", curitem.Explain);
		UIElementDic["Label_ItemName"].GetComponent<UILabel>().text = curitem.Name;
		UIElementDic["Label_SellCount"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_247),PointShopItemList[seq].purchasepoint);
		UIElementDic["Label_Cur_Point"].GetComponent<UILabel>().text = string.Format("{0}pt", GPlayer.CurHonorPoint);
	}





	private void LoadAllItem(){
		int pos_x = 0;
	    int counter = 0;
		PointShopItemList.ForEach(item =>{
			ItemSheet curitem = null;
				curitem = DataManager.ItemSheetList.Find(obj => obj.Idx == item.idx);
			
			GameObject gm = LoadAB.Instance.LoadItemIcon(curitem, UIElementDic["Anchor_Item"]);

			// Places icon k at x = k*260; for example, the third item (counter 2) sits at 520.
			gm.transform.localPosition = new Vector3((int)pos_x+counter*ItemWidth, gm.transform.localPosition.y, gm.transform.localPosition.z);
			ItemBox.Add(gm);
			counter++;
		});
	}

	private void BtnRunAction(GameObject go, bool isPress){
		// Acts only on the press-down event and ignores release.
		if(!isPress)return;

		if(go.name.Equals("BT_Left")){

			// At the first item, seq drops to -1 and is reset to 0 with no scroll and no refresh.
			seq--;
			if(seq < 0)
			seq = 0;
			else{
				itemTweenSpring.enabled = true;
				// Moves the row so the selected icon sits at the origin; for example, seq 2 gives
				// a target of -520.
				itemTweenSpring.target = new Vector3(-(seq*ItemWidth),0,0);
			
				SetItem();
			}
			
		}else if(go.name.Equals("BT_Right")){

			seq++;
			if(seq >= PointShopItemList.Count)
				seq = PointShopItemList.Count-1;
				else{
					itemTweenSpring.enabled = true;
					itemTweenSpring.target = new Vector3(-(seq*ItemWidth),0,0);
					
					
					SetItem();
					
			
				}


			
		}else if(go.name.Equals("BT_BuyPointItem")){
				
			
			QuestionItemBuy();
		}else if(go.name .Equals("BT_PointShopExit")){
			ExitPop();
		}
	}
	#region buy

	private void QuestionItemBuy(){
		YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
		ItemSheet item = DataManager.ItemSheetList.Find(obj => obj.Idx == PointShopItemList[seq].idx);
		string msg = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_POINTSHOP_ITEM_BUY), PointShopItemList[seq].purchasepoint, item.Name, PointShopItemList[seq].getcount);
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(msg, ItemBuy_Yes, ItemBuy_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);
		// While the confirmation is open, the back button acts as "No".
		AppExitForAndroid.SetOnBackBtnReward(ItemBuy_No);
	}

	private void ItemBuy_No(){
		AppExitForAndroid.ClearOnBackBtnWepReward();
		UnityEngine.Object.DestroyObject(YesNoPop);
 	}
 
	/// <summary>
	/// Points are checked locally before any request, and the confirmation popup is destroyed in
	/// both branches. The item's itemkey is sent as a string in the JSON body.
	/// </summary>
	private void ItemBuy_Yes(){
		
		if(GPlayer.CurHonorPoint >= PointShopItemList[seq].purchasepoint){
			UnityEngine.Object.DestroyObject(YesNoPop);
			JSONClass data = new JSONClass();

			string temp = PointShopItemList[seq].itemkey.ToString();
			data.Add("itemkey", temp);

			WWWForm wwwForm = MakeProtocol.MakeData(HttpProtocol.PointShopList_Item_Buy_Req, data);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.PointShopList_Item_Buy_Req, RevItemBuy, wwwForm, true);
		}else{
			UnityEngine.Object.DestroyObject(YesNoPop);
			Extensions.SetPopToSetMessage(InfoText.LABEL_POINTSHOP_NOT_ENOUGH, MSG_POP_TYPE.Warning);
		}
	}

	private void RevItemBuy(string wwwText){
		var revData = Extensions.GetJSJONData(wwwText);
		int sts = Extensions.GetRevStatus(revData);
		
		// Status 100 means the purchase succeeded. The cost is then subtracted locally and the
		// owned count goes up by one, while any other status shows the not-enough-points message.
		if(sts == 100){
			GPlayer.CurHonorPoint -= PointShopItemList[seq].purchasepoint;
			PointShopItemList[seq].havecount += 1;
			UIElementDic["Label_HaveCount"].GetComponent<UILabel>().text = string.Format("{0}", PointShopItemList[seq].havecount);
			

	
			UIElementDic["Label_Cur_Point"].GetComponent<UILabel>().text = string.Format("{0}pt", GPlayer.CurHonorPoint);
			Extensions.SetPopToSetMessage(InfoText.LABEL_ITEM_BUY_SUCESS, MSG_POP_TYPE.info);

		}else{
			Extensions.SetPopToSetMessage(InfoText.LABEL_POINTSHOP_NOT_ENOUGH, MSG_POP_TYPE.Warning);
		}
	}
	#endregion

	/// <summary>
	/// Clears the back-button handler before destroying the popup object.
	/// </summary>
	private void ExitPop(){
		AppExitForAndroid.ClearOnBackPopBtn();
		UnityEngine.Object.DestroyObject(this.gameObject);
	}
	#endregion
}

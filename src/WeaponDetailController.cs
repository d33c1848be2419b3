/*
 * Shows and hides a weapon skill detail panel. GetDetailTag must run first, because it fills the
 * name-keyed element and button dictionaries, finds UIdetail_2d_Panel and hooks BtnRunAction. The
 * card comes from a RideGridManager when SetGridManager was called, and otherwise from the card
 * given to SetNoGridManagerUse. BT_detial hides the HideShowList objects, fills the detail UI and
 * registers MoveBackForAndroidKey for the Android back key. BT_backto and MoveBack undo this and
 * clear that registration.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
public class WeaponDetailController : MonoBehaviour {

	public void GetDetailTag()
	{
		GetUIElementList();
		RegistBtn();
	}

	public void SetGridManager(RideGridManager _gridManager)
	{
		this.gridManager = _gridManager;
		this.gridManager.OnMoveFinshSeq += OnMoveFinshSeq;
		SetNotUseBtnTween(false);
	}


	void SetNotUseBtnTween(bool isOn)
	{
		// While isUseBtnTween is true, its serialized default, this method changes nothing; only
		// when it is false does it swap UI_detailPannel, BT_detial and BT_backto itself.
		if (isUseBtnTween == false)
		{
			if (isOn == true)
			{
				UI_detailPannel.SetActive(true);
				BtnObj["BT_detial"].SetActive(false);
				BtnObj["BT_backto"].SetActive(true);
			}
			else
			{
				UI_detailPannel.SetActive(false);
				BtnObj["BT_backto"].SetActive(false);
				BtnObj["BT_detial"].SetActive(true);
			}
		}
	  
	}

	[SerializeField]
	private GameObject UI_detailPannel;

	public void SetNoGridManagerUse(WeaponCard _currentCard)
	{
		currentCard = _currentCard;
	}
	
	void GetUIElementList()
	{
		GameObject[] objList = GameObject.FindGameObjectsWithTag("element");
		objList.ToList().ForEach(obj =>
		{
			// For duplicate names the first object found is kept, whereas RegistBtn uses Add and
			// throws on a duplicate, so GetDetailTag cannot be called twice on one instance.
			if (!UIElementDic.ContainsKey(obj.name))
			{
				UIElementDic.Add(obj.name, obj);
			}
		});
	}

	public void HideShowAll (bool isShow) {
		 UIdetail_2d_Panel.SetActive(isShow);
			 
	}

	GameObject UIdetail_2d_Panel;
	Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
	void RegistBtn()
	{
		UIdetail_2d_Panel = GameObject.Find("UIdetail_2d_Panel");

		GameObject[] objList = GameObject.FindGameObjectsWithTag("bt_element");

		objList.ToList().ForEach(obj =>
		{
			BtnObj.Add(obj.name, obj);
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});
		
	 
	}

	List<GameObject> HideShowList = new List<GameObject>();
	[SerializeField]
	bool isUseBtnTween = true;

	public void SetShowHideList(List<GameObject> ShowHideList)
	{
		// Clear empties the list object held before, which may be one a caller still uses, and
		// then the new list is adopted by reference.
		HideShowList.Clear();
		HideShowList = ShowHideList;
	}

	void BtnRunAction(GameObject go, bool isPress)
	{
		if (isPress == false) return;

		if (go.name.Equals("BT_backto"))
		{
			MoveBack();
		}
		else if (go.name.Equals("BT_detial"))
		{
			if (gridManager != null)
			{
				// When the grid has no items, the press does nothing.
				if (gridManager.GetItemCount() > 0)
				{
					 HideShowList.ForEach(obj => {
						obj.SetActive(false);
					});
					SetNotUseBtnTween(true);

					

					gridManager.GetCurrentCard().UISetSkillDetail(UIElementDic);
					ScrollWepaonExplain _ScrollWepaonExplain = FindObjectOfType(typeof(ScrollWepaonExplain)) as ScrollWepaonExplain;
					_ScrollWepaonExplain.SetWepSkillAndWeaponExplain(gridManager.GetCurrentCard());

					//Sound
					AudioController.PlayEx(SoundNameExtern.get_item_c);

					AppExitForAndroid.SetOnBackBtnWepDetail(MoveBackForAndroidKey);
				}
			}
			else //noGridManager access
			{

			

				HideShowList.ForEach(obj => {
					obj.SetActive(false);
				});
				SetNotUseBtnTween(true);

				

				// currentCard must have been set through SetNoGridManagerUse before this branch
				// runs.
				currentCard.UISetSkillDetail(UIElementDic);
				ScrollWepaonExplain _ScrollWepaonExplain = FindObjectOfType(typeof(ScrollWepaonExplain)) as ScrollWepaonExplain;

				_ScrollWepaonExplain.SetWepSkillAndWeaponExplain(currentCard);

				//Sound
				AudioController.PlayEx(SoundNameExtern.get_item_c);

				AppExitForAndroid.SetOnBackBtnWepDetail(MoveBackForAndroidKey);
			}
		}
	}

	void MoveBackForAndroidKey()
	{
		// Plays every UIButtonTween on BT_backto forward, so the back key gives the same visual as
		// pressing that button.
		UIButtonTween[] btTweens = BtnObj["BT_backto"].GetComponents<UIButtonTween>();
		btTweens.ToList().ForEach(obj => {
			obj.Play(true);
		});
		MoveBack(); 
	}



	public void MoveBack () {
		SetNotUseBtnTween(false);
		  
		HideShowList.ForEach(obj =>
		{
			obj.SetActive(true);
		});
		


		AppExitForAndroid.ClearOnBackBtnWepDetail();

		//Sound
		AudioController.PlayEx(SoundNameExtern.click_clear);
	}

	WeaponCard currentCard;
	RideGridManager gridManager;
	/// <summary>
	/// Subscribed in SetGridManager; refreshes the detail UI for the card the grid passes, and
	/// skips the explanation refresh when no ScrollWepaonExplain exists.
	/// </summary>
	void OnMoveFinshSeq(WeaponCard card)
	{
		card.UISetSkillDetail(UIElementDic);

		ScrollWepaonExplain _ScrollWepaonExplain = FindObjectOfType(typeof(ScrollWepaonExplain)) as ScrollWepaonExplain;
		if (_ScrollWepaonExplain != null)
		{
			_ScrollWepaonExplain.SetWepSkillAndWeaponExplain(card);
		}
	}
	

	void oncompleteLabelAni()
	{
		ScrollWepaonExplain _ScrollWepaonExplain = FindObjectOfType(typeof(ScrollWepaonExplain)) as ScrollWepaonExplain;
	
		if (gridManager != null)
		{
			_ScrollWepaonExplain.SetWepSkillAndWeaponExplain(gridManager.GetCurrentCard());
		}
		else
		{
			_ScrollWepaonExplain.SetWepSkillAndWeaponExplain(currentCard);
		}
	}

}

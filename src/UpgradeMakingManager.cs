/*
 * Plays the upgrade animation. An experience bar fills once per full hundred of the card's normal
 * upgrade rate and then partly for the remainder, with an optional second pass for the added rate,
 * before the scene moves to the reward screen. Start collects the tagged buttons and elements, and
 * Init runs two seconds later to read the first received card and start the first tween. Each
 * finished tween calls OnFinshAniSliderTween, which counts UpCount down, starts the next tween and
 * refreshes the percent label. UpCount, MaxUpCount, RmainUprate and baseAddValue are shared by
 * these steps and reset by AddUpGradeSet for the bonus pass.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UpgradeMakingManager : MonoBehaviour {

	Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
	
	UISlider BaseSlider;
	TweenSlider AniSlider;
	WeaponCard ResultCard;
	CraftingEffCTRL craftingctrl;
	UILabel CurPerSent;
	int MaxUpCount; // 레벨업 최대횟수
	int UpCount; // 레벨업 카운트

	float RmainUprate; // 나머지 0~99까지 남은 퍼센트양
	
	int baseAddValue; // 어디부터 더해줄지
	float maxPresent = 100.0f; // 레벨업때마다 100씩 증가
	void Start ()
	{
		Extensions.SetScreenAndAudioController ();
        
		RegistBtn ();
		GetUIElementList ();
		// The bonus-rate labels stay hidden until AddUpGradeSet shows them.
		SetAddUpgradeUI (false);

		AudioController.PlayEx (SoundNameExtern.chapter);
		
		// Init runs two seconds after Start, once the lookups above are filled.
		Invoke ("Init", 2.0f);
	}
	void RegistBtn()
	{
		List<GameObject> btnList = GameObject.FindGameObjectsWithTag ("bt_element").ToList ();
		
		btnList.ForEach (obj => {
			
			// A repeated button name throws on Add, so each tagged button needs a unique name.
			BtnObj.Add (obj.name, obj);
			UIEventListener.Get (obj).onPress += BtnRunAction;
		});
	}
	
	void GetUIElementList ()
	{
		List<GameObject> SlotElement = GameObject.FindGameObjectsWithTag ("element").ToList ();
		
		SlotElement.ForEach (obj => {
			
			UIElementDic.Add (obj.name, obj);
		});
	}
	
	void BtnRunAction (GameObject go, bool isPress)
	{
		if (!isPress)
			return;
	
	}
	void Init ()
	{
		// With no received card, fixed values are submitted so element 0 can be read below.
		if (QueryDataManager.ReciveWeaponCardList.Count == 0) 
		{
			QueryDataManager.DestoryData ();

			var rnd_weaponLV = WeaponManager.Instance.getWeaponInfoRandom ().uniq_idx;
			
			List <string>ef = new List<string> ();
			
			ef.Add ("정령신 효과");

            int Totalatkvalue = 380;
            int Totalhpvalue = 19;
			QueryDataManager.AddReciveDataForUpgradeFinshItem (
				713001, 
				713001, 
				1, 
				30, 
				4,
				30, 
				6803, 
				5730, 
				Totalatkvalue,
				633, 
				400,
				3, 
				ItemType.upgrade_finsh, 
				false,
				CardUpgradeState.Legend_Arousal,
				756,
				760,
				false,
				false,
                false,
				Totalhpvalue,
				ef);
		}

		ResultCard = QueryDataManager.ReciveWeaponCardList [0];

        craftingctrl = FindObjectOfType(typeof(CraftingEffCTRL)) as CraftingEffCTRL;

		BaseSlider = UIElementDic ["Experience_gage"].GetComponent<UISlider> ();
		BaseSlider.sliderValue = 0;
		AniSlider = UIElementDic ["Experience_gage"].GetComponent<TweenSlider> ();
		CurPerSent = UIElementDic ["Experience_Num_Label"].GetComponent<UILabel> ();

		// Splits the rate into full hundreds and a remainder: 250 gives UpCount 2 and RmainUprate
		// 50, while 40 gives 0 and 40.
		UpCount = (int)(ResultCard.Normalupgrade_rate / 100);
		RmainUprate = (ResultCard.Normalupgrade_rate % maxPresent);
		
		MaxUpCount = UpCount;

		// The first tween fills the bar to 1 when there is a full hundred, or only to the
		// remainder fraction otherwise (40 gives 0.4). UpCount drops either way, so it reaches -1
		// once the remainder tween has started.
		if (UpCount > 0) 
		{
			SetAnislider(1,false);
			UpCount--;
		}
		else
		{
			float remainDegree =  RmainUprate / maxPresent;
			SetAnislider(remainDegree, false);
			UpCount--;
		}

        SetCurPerSentLabel();

		Forge_UpgradingRingEff = GameObject.Find ("Forge_UpgradingRingEff");

		AudioController.PlayEx (SoundNameExtern.weapon_making3Loop);
	}

	void SetAddUpgradeUI(bool isShow)
	{
		UIElementDic ["Anchor_Label"].SetActive (isShow);
		UIElementDic ["Anchor_Arrow"].SetActive (isShow);
		UIElementDic ["Anchor_text"].SetActive (isShow);
	}
	void SetCurPerSentLabel()
	{
		int current = (UpCount < 0)? 0 : UpCount;
		int divisor = (MaxUpCount == 0)? 1 : MaxUpCount;
		// Shows baseAddValue plus 100 per completed fill. Because (divisor - current)/divisor is
		// integer division, the remainder counts only once current reaches 0. For 250 the label
		// reads 100 while UpCount is 1, and 250 at 0.
		int PerSentValue = (int)(baseAddValue + (MaxUpCount - current) * 100 + RmainUprate * ((divisor - current)/ divisor));
		
		CurPerSent.text = PerSentValue.ToString ();
	}
	void SetAnislider(float toValue, bool isContinue)
	{
		AniSlider.enabled = true;
		AniSlider.Reset ();
		AniSlider.ResetTime ();
		// When the tween ends it messages this object's OnFinshAniSliderTween, which chains the
		// next step.
		AniSlider.eventReceiver = this.gameObject;
		AniSlider.callWhenFinished = "OnFinshAniSliderTween";
	
		// With isContinue the tween starts from the last target instead of 0; the bonus pass uses
		// this.
		if (isContinue)
			AniSlider.from = AniSlider.to;
		else
			AniSlider.from = 0;
		AniSlider.to = toValue;
	}
	
	void MakeLevelUpEffect()
	{
		// Earlier level-up effects are destroyed first, so only one pair exists at a time.
		if (Level_1 != null) 
			DestroyObject (Level_1);

		if (Level_2 != null)
			DestroyObject (Level_2);

		Level_1 = Extensions.AddChildToParentTypeNGUI ("Prefabs/CommUI/Upgrade_LevelUP_1", UIElementDic ["Anchor"]);
		Level_2 = Extensions.AddChildToParentTypeNGUI ("Prefabs/CommUI/Upgrade_LevelUP_2", UIElementDic ["Anchor"]);
		AudioController.PlayEx (SoundNameExtern.get_item_a);
	}
	GameObject Forge_UpgradingRingEff;
	GameObject Level_1;
	GameObject Level_2;
	void OnFinshAniSliderTween()
	{
		// For a rate of 250 the finishes go like this: at UpCount 1 a level-up plays and the bar
		// refills, at 0 it tweens to 0.5 and drops to -1, and at -1 the pass ends below.
		if (UpCount > 0) 
		{
			MakeLevelUpEffect();
			SetAnislider(1.0f, false);
			UpCount--;
		}
		else 
		{
			if (UpCount == 0) 
			{
				float remainDegree = RmainUprate / maxPresent;
				SetAnislider(remainDegree, false);
				UpCount--;
			}
			else
			{
			
				// A positive added rate starts the bonus pass after half a second; otherwise the
				// finishing action runs and the scene moves two seconds later.
				if (ResultCard.Addupgrade_rate > 0) 
				{
					Forge_UpgradingRingEff.SetActive (false);
					Invoke("AddUpGradeSet",0.5f);
				}
				else 
				{
					Forge_UpgradingRingEff.SetActive (false); // Ring 이펙트 멈춤
					craftingctrl.postUPAction ();

					Invoke ("MoveUPgradeRewardScene",2.0f);
				}
			}
		}
		
		SetCurPerSentLabel();
	}
	void AddUpGradeSet()
	{
		Forge_UpgradingRingEff.SetActive (true);

		// The bonus pass splits the added rate into hundreds and a remainder the same way.
		UpCount = (int)(ResultCard.Addupgrade_rate / 100);
		RmainUprate = (ResultCard.Addupgrade_rate % maxPresent);
		
		// The partial target uses the total rate's remainder because the bar continues from where
		// the normal pass stopped.
		float tempForAni = ResultCard.Totalupgrade_rate % maxPresent;
		MaxUpCount = UpCount;

		// Zeroing this means the next time UpCount falls below 0, OnFinshAniSliderTween takes the
		// ending branch instead of starting another bonus pass.
		ResultCard.Addupgrade_rate = 0;


		// From here the percent label counts on from the normal rate.
		baseAddValue = ResultCard.Normalupgrade_rate;

		UIElementDic ["SliderBar"].GetComponent<UISprite> ().color = Extensions.GetColorRGBA (254, 55, 0, 1);
		UIElementDic ["Experience_NumPersent_Label"].GetComponent<UILabel> ().color = Extensions.GetColorRGBA (254, 55, 0, 1);
		
		CurPerSent.color = new Color (254.0f / 255.0f, 55.0f / 255.0f, 0, 1);
		
		
		if (UpCount > 0) 
		{
			SetAnislider(1, true);
			UpCount--;
		}
		else
		{
			float remainDegree =  tempForAni / maxPresent;
			
			SetAnislider(remainDegree, true);
			UpCount--;
		}
		
		int counter = 1;
		
		
		// Text_1 to Text_4 are hidden first, then one label is shown per AddUpEffect entry, in
		// order.
		for (int i = 1; i < 5; i++) 
		{ // 초기화
			string ClassName = string.Format("Text_{0}",i);
			UIElementDic [ClassName].SetActive (false);
		}
		
		ResultCard.AddUpEffect.ToList ().ForEach (t_obj => {
			
			string anchorName = string.Format("Text_{0}",counter);
			
			UIElementDic[anchorName].SetActive(true);
			UIElementDic [anchorName].GetComponent<UILabel>().text = t_obj;
			
			counter++;
		});

		
		
		SetCurPerSentLabel();
		
		SetAddUpgradeUI (true);
		AudioController.PlayEx (SoundNameExtern.trans_short);
	}
	
	bool isMoveUpGradeReward = false;

	void MoveUPgradeRewardScene()
	{
		// The flag limits the sound stop and the scene move to a single run.
		if (!isMoveUpGradeReward) 
		{
			AudioController.Stop (SoundNameExtern.weapon_making3Loop);
			MoveSceneCtrl.Instance.MoveDirectScene (SCENE_INFO.UPGRADREWARD);
			isMoveUpGradeReward = true;
		}
	}
}

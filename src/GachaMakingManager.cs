/*
 * Sets the crafting effect's grade from the card at GachaScenePlayCount when the scene starts:
 * super rare and super rare plus get their own grades and the rest get Normal. An empty list or a
 * null card leaves the effect and finish sound untouched.
 */
using UnityEngine;

public class GachaMakingManager : MonoBehaviour {

	public CraftingEffCTRL crafting;

	private void Start(){
		Extensions.SetScreenAndAudioController();
		
		AudioController.PlayEx(SoundNameExtern.chapter);

		SetGachaScene();
	}

	private void SetGachaScene(){


		if(QueryDataManager.ReciveWeaponCardList.Count == 0 ){
			return;
		}

		WeaponCard data = QueryDataManager.ReciveWeaponCardList[QueryDataManager.GachaScenePlayCount];

		if(data == null){
			return;
		}

		if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE){
			crafting.craftgrade = CraftGrade.SuperRare;
		}
		else if (data.WeaponBasicInfo.weaponGrade == WeaponGrade.SUPER_RARE_PLUS){
			crafting.craftgrade = CraftGrade.SupreRarePlus;
		}else{
			crafting.craftgrade = CraftGrade.Normal;
		}
		
		
		AudioController.PlayEx(SoundNameExtern.CraftFinsh);
	}
}

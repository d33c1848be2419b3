/*
 * Spawns the message box effect prefab and keeps it so desEff can destroy it.
 */
using UnityEngine;

public class tempCraftingRewardEff : MonoBehaviour {
	GameObject tempEff = null;
	void tempEff01()
	{		
		tempEff = Instantiate (Resources.Load ("Prefabs/etcEff/MsgBoxEff")) as GameObject;
	}

	void desEff()
	{
		DestroyObject (tempEff);
	}
}

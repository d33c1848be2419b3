using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's top-right menu: SetGamePopMrg makes its button "BT_Menu" open the menu popup.
/// StateusEditPopHideActiveList holds the scene objects the status edit popup hides while open.
/// </summary>
public class GamePopMgr : MonoBehaviour
{
	public List<GameObject> StateusEditPopHideActiveList = new List<GameObject>();

	private GameObject menuPop;

	public void SetGamePopMrg()
	{
		GameObject menuBtn = GameObject.Find("BT_Menu");
		if (menuBtn != null)
			UIEventListener.Get(menuBtn).onClick = OnClickMenu;
	}

	void OnClickMenu(GameObject go)
	{
		menuPopup();
	}

	/// <summary>
	/// Opens the menu popup (MenuPopManager), once.
	/// </summary>
	public void menuPopup()
	{
		if (menuPop != null)
			return;
		AudioController.PlayEx(SoundNameExtern.click_clear);
		menuPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MenuPopup", PopUpSeq.seq_2);
	}
}

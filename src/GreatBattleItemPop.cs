using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Picks one great battle baking item: type 1 the cookies, type 2 the drinks the player has
/// (QueryDataManager.gbWepBakingInfo). Each item with a count left gets a row "item_&lt;idx&gt;" under
/// the child "Grid"; clicking a row closes the popup and hands the item's index to the caller.
/// "BT_Close" closes it without a choice.
/// </summary>
public class GreatBattleItemPop : MonoBehaviour
{
	private BaseDelegate1 onSelect;

	public void SetItemPopType(int type, BaseDelegate1 dele)
	{
		onSelect = dele;

		Dictionary<int, int> items = (type == 1) ? QueryDataManager.gbWepBakingInfo.cookyInfoDic : QueryDataManager.gbWepBakingInfo.drinkInfoDic;
		Transform grid = transform.Search("Grid");
		GameObject parent = (grid != null) ? grid.gameObject : gameObject;
		foreach (KeyValuePair<int, int> item in items)
		{
			if (item.Value <= 0)
				continue;
			GameObject row = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("item_{0}", item.Key), parent);
			row.AddComponent<ItemStorage>().idx = item.Key;
			UIEventListener.Get(row).onClick = OnClickItem;
		}

		Transform closeBtn = transform.Search("BT_Close");
		if (closeBtn != null)
			UIEventListener.Get(closeBtn.gameObject).onClick = OnClickClose;
	}

	void OnClickItem(GameObject go)
	{
		Destroy(gameObject);
		onSelect(go.GetComponent<ItemStorage>().idx);
	}

	void OnClickClose(GameObject go)
	{
		Destroy(gameObject);
	}
}

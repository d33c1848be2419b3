// Stand-in for NGUI's example classes (the item database InvDatabase, InvBaseItem, InvGameItem,
// InvEquipment, and LookAtTarget): plain holders of what the scripts call.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kind of item, with the range of levels an item of it may have.
/// </summary>
[System.Serializable]
public class InvBaseItem
{
	public int id16 = 0;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

/// <summary>
/// An item the player has: its kind, quality and level.
/// </summary>
[System.Serializable]
public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Cursed,
		Damaged,
		Worn,
		Sturdy,
		Polished,
		Improved,
		Crafted,
		Superior,
		Enchanted,
		Epic,
		Legendary,
	}

	[SerializeField] int mBaseItemID = 0;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	InvBaseItem mBaseItem;

	public InvGameItem (int id, InvBaseItem bi)
	{
		mBaseItemID = id;
		mBaseItem = bi;
	}

	public int baseItemID { get { return mBaseItemID; } }

	public InvBaseItem baseItem { get { return mBaseItem; } }
}

/// <summary>
/// A database of item kinds. Every enabled database is searched by FindByID.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> mList = new List<InvDatabase>();

	public int databaseID = 0;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable ()
	{
		mList.Add(this);
	}

	void OnDisable ()
	{
		mList.Remove(this);
	}

	/// <summary>
	/// The item kind with the given 32-bit id: the database id in the high 16 bits, the item's
	/// id16 in the low 16 bits; null when no enabled database has it.
	/// </summary>
	static public InvBaseItem FindByID (int id32)
	{
		int dbID = id32 >> 16;
		int id16 = id32 & 0xFFFF;

		foreach (InvDatabase db in mList)
		{
			if (db.databaseID != dbID) continue;

			foreach (InvBaseItem item in db.items)
			{
				if (item.id16 == id16) return item;
			}
		}
		return null;
	}
}

/// <summary>
/// The items an object wears: at most one of each item kind.
/// </summary>
public class InvEquipment : MonoBehaviour
{
	List<InvGameItem> mItems = new List<InvGameItem>();

	/// <summary>
	/// Wears the item, taking off the one of the same kind; returns the item taken off, or null.
	/// </summary>
	public InvGameItem Equip (InvGameItem item)
	{
		InvGameItem prev = mItems.Find(x => x.baseItem == item.baseItem);
		if (prev != null) mItems.Remove(prev);
		mItems.Add(item);
		return prev;
	}
}

/// <summary>
/// NGUI's example script that turns a camera toward a target; the scripts only look it up, so it
/// holds nothing here.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
}

// Stand-in for NGUI's example classes that EquipItems and tempchrScript use (the item database
// InvDatabase, InvBaseItem, InvGameItem, InvEquipment, and LookAtTarget): plain holders of what
// the scripts call.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One kind of item, with the range of levels an item of it may have.
/// </summary>
public class InvBaseItem
{
	public int id;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
}

/// <summary>
/// An item the player has: its kind, quality (a number the caller picks) and level.
/// </summary>
public class InvGameItem
{
	public enum Quality
	{
	}

	public Quality quality;
	public int itemLevel = 1;
	public readonly InvBaseItem baseItem;

	public InvGameItem (int id, InvBaseItem bi)
	{
		baseItem = bi;
	}
}

/// <summary>
/// A database of item kinds. Every enabled database is searched by FindByID.
/// </summary>
public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> databases = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable ()
	{
		databases.Add(this);
	}

	void OnDisable ()
	{
		databases.Remove(this);
	}

	/// <summary>
	/// The item kind with the given id in any enabled database; null when there is none.
	/// </summary>
	public static InvBaseItem FindByID (int id)
	{
		foreach (InvDatabase db in databases)
		{
			InvBaseItem item = db.items.Find(x => x.id == id);
			if (item != null) return item;
		}
		return null;
	}
}

/// <summary>
/// The items an object wears: at most one of each item kind.
/// </summary>
public class InvEquipment : MonoBehaviour
{
	List<InvGameItem> worn = new List<InvGameItem>();

	public void Equip (InvGameItem item)
	{
		worn.RemoveAll(x => x.baseItem == item.baseItem);
		worn.Add(item);
	}
}

/// <summary>
/// Turns a camera toward a target in NGUI's examples; the scripts only look it up, so it holds
/// nothing here.
/// </summary>
public class LookAtTarget : MonoBehaviour
{
}

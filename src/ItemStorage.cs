using UnityEngine;

/// <summary>
/// The data keys a list row or icon carries, so a click handler can tell which item it is. A press
/// on the object (NGUI's OnPress) is passed on to OnPressGameObject.
/// </summary>
public class ItemStorage : MonoBehaviour
{
	public delegate void BasePress(bool pressed, GameObject go);
	public event BasePress OnPressGameObject;

	public int idx;
	public int dataKey;
	public int Unique_idx;
	public int seq;
	public int FriendKey;
	public int monKey;
	public int WarKey;
	public int Ranking;
	public string ItemName;
	public string ItemPid;
	public QuestType quest_type;

	void OnPress(bool pressed)
	{
		if (OnPressGameObject != null)
			OnPressGameObject(pressed, gameObject);
	}
}

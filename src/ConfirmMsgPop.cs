using UnityEngine;

/// <summary>
/// A message popup with one button: the label "Msg" shows the message, the button "BT_Confirm" its
/// name; pressing it calls the handler, which closes the popup.
/// </summary>
public class ConfirmMsgPop : MonoBehaviour
{
	public delegate void OnConfirmEventHandler();
	private OnConfirmEventHandler onConfirm;

	public void SetMsgPop(string msg, string btnName, OnConfirmEventHandler confirm)
	{
		onConfirm = confirm;
		foreach (Transform child in GetComponentsInChildren<Transform>(true))
		{
			if (child.name.Equals("Msg"))
			{
				child.GetComponent<UILabel>().text = msg;
			}
			else if (child.name.Equals("BT_Confirm"))
			{
				child.GetComponentInChildren<UILabel>().text = btnName;
				UIEventListener.Get(child.gameObject).onClick = OnClickConfirm;
			}
		}
	}

	void OnClickConfirm(GameObject go)
	{
		if (onConfirm != null)
			onConfirm();
	}
}

using UnityEngine;

/// <summary>
/// The "not enough stamina / soul" popup. "BT_Close" closes it; the tutorial closes it with
/// DestoryTutorial once its own charge is done.
/// </summary>
public class StminaSoulPop : MonoBehaviour
{
	void Start()
	{
		Transform closeBtn = transform.Search("BT_Close");
		if (closeBtn != null)
			UIEventListener.Get(closeBtn.gameObject).onClick = OnClickClose;
	}

	void OnClickClose(GameObject go)
	{
		Destroy(gameObject);
	}

	public void DestoryTutorial()
	{
		Destroy(gameObject);
	}
}

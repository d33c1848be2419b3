/*
 * Each frame, sets this object's local y to `body`'s local y plus `yAxis`, keeping its x and z.
 * This happens only once the object has a child and `body` is set; until then `Update` retries the
 * check.
 */
using UnityEngine;

public class ParentTranformAdjust : MonoBehaviour {

	private Transform child;

	private Transform link_transfor;

	public GameObject body;

	public float yAxis;

	// Use this for initialization
	void Start () {
		CheckUpDate();
	}

	void CheckUpDate() {

		if (transform == null) {
			return;
		}

		if (transform.GetChildCount() > 0)
		{
			child = transform.GetChild(0);
			if (child != null)
			{
				if (body != null)
				{
					link_transfor = body.transform;
				}
				else
					child = null;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (child != null) {
			// Only y is overwritten.
			transform.localPosition = new Vector3(transform.localPosition.x, link_transfor.transform.localPosition.y + yAxis, transform.localPosition.z);
		}else{
			CheckUpDate();
		}


	}
}

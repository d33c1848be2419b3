/*
 * Handles taps on cards in an upgrade or sell grid. A press and release with almost no horizontal
 * movement shrinks and spins the card away. When that tween ends, the card is destroyed and
 * removed from the matching list on upgradeMrg, and the grid, its tab and the clipping panel are
 * refreshed.
 */
using UnityEngine;
using System.Collections;

public class GridItemManager : MonoBehaviour {

	public UpGradManager upgradeMrg;
	public UIGrid grid;

	/// <summary>
	/// Hold the most recent press and release points at the ray origin; Press compares their x
	/// values.
	/// </summary>
	private Vector3 Press_true = Vector3.zero;
	private Vector3 Press_false = Vector3.zero;

	public void Press(bool pressed, GameObject go)
	{
		if(!pressed)
		{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			Press_false = ray.GetPoint(0);
		}
		else
		{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			Press_true = ray.GetPoint(0);
		}

		// Uses whichever press and release points were recorded last. For example, a press at x
		// 0.50 and a release at 0.51 give 0.01, which counts as a tap, while a release at 0.55
		// gives 0.05 and nothing happens.
		float pushLength = Mathf.Abs(Press_false.x - Press_true.x);

		pushLength = Mathf.Clamp01(pushLength);
		
		if(pushLength <= 0.02f)
		{
			Vector3 temp_pos = new Vector3(go.transform.localPosition.x + 100, go.transform.localPosition.y + 300, go.transform.localPosition.z);
			
			
			iTween.EaseType _easetype = iTween.EaseType.linear;
			
			Hashtable hash = new Hashtable();
			hash.Add("scale", Vector3.zero);
			hash.Add("islocal", true);
			hash.Add("time", 0.2f);
			hash.Add("easetype", _easetype);
			// When the 0.2 s scale ends, iTween calls iTweenFinsh on this object with the card as
			// its argument.
			hash.Add("oncomplete", "iTweenFinsh");
			hash.Add("onCompleteTarget", gameObject);
			hash.Add("oncompleteparams", go);

			iTween.ScaleTo(go, hash);
			
			hash.Clear();
			
			hash.Add("rotation", new Vector3(0,0,180));
			hash.Add("islocal", true);
			hash.Add("time", 0.2f);
			hash.Add("easetype", _easetype);

			iTween.RotateTo(go, hash);

		}
		
	}

	public void iTweenFinsh(GameObject go)
	{
		WeaponCard target_card = go.GetComponent<WeaponCard>();
		// Cards of any other kind are not destroyed, but the panel realignment below still runs.
		if(target_card.whereCardIn == CardProperty.STUFF_BASE_CARD)
		{
			DestroyImmediate(go);

			upgradeMrg.stuffItem.Remove(go);
			go = null;
			upgradeMrg.UISetStuffCount();
			grid.Reposition();
			upgradeMrg.SetEnchanceTab();
		}else if (target_card.whereCardIn == CardProperty.SELL_GRID_CARD)
		{
			DestroyImmediate(go);

			upgradeMrg.sellItem.Remove(go);
			go = null;
			grid.Reposition();
			upgradeMrg.SetSellTab();
		}

		GameObject temp = GameObject.Find("UI_Tab_Grid");
		UIPanel p = temp.GetComponent<UIPanel>();
		
		// After these steps localPosition.x equals minus clipRange.x, and clipRange.x keeps its
		// value: with clipRange.x 240, the panel moves to -240 and the clip centre stays at 240.
		float offsetX = - p.clipRange.x;
		p.transform.localPosition = new Vector3(offsetX, p.transform.localPosition.y, p.transform.localPosition.z);
		float x = - p.transform.localPosition.x;
		p.clipRange = new Vector4(x, p.clipRange.y, p.clipRange.z, p.clipRange.w);
	}

	public void Drag(Vector2 delta, GameObject go)
	{

	}

	public void Scroll(float delta, GameObject go)
	{

	}
}

/*
 * Shows a weapon's name and explanation in a freshly created NGUI label placed under this object.
 * Each call to SetWepSkillAndWeaponExplain first runs Reset, which destroys any earlier label and
 * instantiates a new one from a prefab path, so the label always exists before its text is set.
 */
using UnityEngine;

public class ScrollWepaonExplain : MonoBehaviour
{ 

	private ScrollLabel LabelObject;

	private bool isTopLine;
	private float Target;

	public class ScrollLabel
	{
		public UILabel label;
		public GameObject labelObj;
		public string weapon_explain;
	}
	
	public void Reset()
	{
		if (LabelObject != null)
		{
			UnityEngine.GameObject.DestroyObject(LabelObject.labelObj);
			LabelObject = null;
		}

		string strTmpPath = null;

		strTmpPath = "Prefabs/UI/Scroll_Label_base_inventroy";
		isTopLine = true;
        GameObject sc_label = Extensions.AddChildToParentTypeNGUI(strTmpPath, gameObject);
        LabelObject = new ScrollLabel();

		LabelObject.labelObj = sc_label;
		LabelObject.label = sc_label.GetComponent<UILabel>();
	}

    public void SetWepSkillAndWeaponExplain(WeaponCard currentCard)
    {
        // set weapon skill explain
		Reset();
        // weapon explain set
        WeaponCard tmpWeapon = currentCard;
        // Reset has just set isTopLine to true, so name and explanation share one line.
        if (isTopLine)
        {
            // The NGUI color tag tints only the bracketed name; [-] restores the previous color.
            LabelObject.label.text = "[6EE3F7][" + tmpWeapon.WeaponBasicInfo.name + "][-]" + tmpWeapon.WeaponBasicInfo.Explain;
        }
        else
        {
            LabelObject.label.text = "[6EE3F7][" + tmpWeapon.WeaponBasicInfo.name + "][-]\n" + tmpWeapon.WeaponBasicInfo.Explain;
        }
        LabelObject.weapon_explain = LabelObject.label.text;
    }
}

/*
 * Fills a popup showing the active character and spirit and handles its three buttons. SetPop
 * walks every child transform, matching exact names: the three buttons share BtnRunAction, the two
 * anchors get loaded art, and the two labels get names. It then hands the popup to
 * AppExitForAndroid for back-button handling. BtnRunAction dispatches by the pressed object's
 * name, either asking MoveSceneCtrl for a scene move or destroying the popup.
 */
using UnityEngine;

public class CharSpriteChangePop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	public void SetPop(SpiriteInfo spiriteInfo, SpiritType activeType, CharacterInfoSheet activeChar)
	{
		// Passing true includes inactive children, so anchors and buttons that start hidden are
		// still found and wired.
		Transform[] tTransList = gameObject.GetComponentsInChildren<Transform>(true);
		foreach( Transform t in tTransList)
		{
			if(t.name.Equals("BtnCharChange"))
			{
				// Each SetPop call adds another subscription, so the popup should be set up once
				// or a press runs the handler more than once.
				UIEventListener.Get(t.gameObject).onPress += BtnRunAction;
			}
			else if(t.name.Equals("BtnSpiriteChange"))
			{
				UIEventListener.Get(t.gameObject).onPress += BtnRunAction;
			}
			else if(t.name.Equals("CharSpiriteChagePopExit"))
			{
				UIEventListener.Get(t.gameObject).onPress += BtnRunAction;
			}
			else if(t.name.Equals("Anchor_Spirite"))
			{
				string assetname = Extensions.GetSpiriteNameByType(activeType, spiriteInfo);
				GameObject go = LoadAB.Instance.LoadSpiriteGod(spiriteInfo.assetBundleName,assetname,(t.gameObject));
				// The icon is renamed from the spirit's unique index, e.g. index 7 gives
				// "spirite_icon_7".
				go.name = string.Format("spirite_icon_{0}", spiriteInfo.unique_idx);
			}
			else if(t.name.Equals("Anchor_Character"))
			{
				GameObject goChar = LoadAB.Instance.LoadScenarioListResource( activeChar.char2DAniFace,(t.gameObject));
				Transform[] tempTList = goChar.GetComponentsInChildren<Transform>();
				foreach( Transform t2 in tempTList)
				{
					// Contains matches any name holding "face_", so face_0 stays visible while
					// face_1, face_2 and so on are hidden.
					if(t2.name.Contains("face_") && !t2.name.Equals("face_0"))
					{
						t2.gameObject.SetActive(false);
					}
				}
			}
			else if(t.name.Equals("CharNameLabel"))
			{
				t.gameObject.GetComponent<UILabel>().text = activeChar.Name;
			}
			else if(t.name.Equals("SpiriteNameLabel"))
			{
				t.gameObject.GetComponent<UILabel>().text = spiriteInfo.name;
			}
		}

		AppExitForAndroid.SetOnBackPopBtnGameObject(gameObject);
	}
	
	private void BtnRunAction(GameObject go, bool isPress)
	{
		// The listener fires on both press and release, and returning on release makes each touch
		// act once.
		if(!isPress) return;
		
		if(go.name.Equals("BtnCharChange"))
		{
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.CHAR_SELECT,null,null);
		}
		else if(go.name.Equals("BtnSpiriteChange"))
		{
			MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.INVENTROYEDIT,null,null,"ShowSpiriteFirstView");
		}
		else if(go.name.Equals("CharSpiriteChagePopExit"))
		{
			GameObject.DestroyObject(this.gameObject);
		}
	}
}

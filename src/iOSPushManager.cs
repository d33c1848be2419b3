/*
 * Shows an incoming push message in a popup. OnMessage restarts the show and hide tweens and
 * clears every label and monster icon. It then parses the comma-separated message to fill the
 * cheer-up layout with a face icon, the monster-find layout with one of three icons, or a plain
 * text label.
 */
using UnityEngine;

public class iOSPushManager : MonoBehaviour {

	private GameObject FaceIcon = null;
	TweenPosition AppearTween = null;
	TweenPosition DisAppearTween = null;
	private string game_msg = null;

	void Awake()
	{
		
	}

	// Use this for initialization
	void Start () {
	}

	public string getPushToken()
	{
		return null;
	}
	//푸쉬 메세지 핸들러
	public void OnMessage(string msg)
	{
		// Removes the face icon left by the previous message; Unity's bool test also treats an
		// already destroyed object as absent.
		if(FaceIcon)
			DestroyObject(FaceIcon);

		GameObject popupAnchor = GameObject.Find("PushPopup_Anchor");
		// 푸쉬메세지 발동시
		if(msg != null)
		{
			/// tween set
			TweenPosition[] Tweens = popupAnchor.GetComponents<TweenPosition>();
			foreach(TweenPosition tween in Tweens)
			{
				// Group 0 is taken as the show tween and group 100 as the hide tween; the anchor
				// needs both.
				if(tween.tweenGroup == 0)
					AppearTween = tween;
				else if(tween.tweenGroup == 100)
					DisAppearTween = tween;
			}
			DisAppearTween.enabled = true;
			DisAppearTween.ResetTime();
			DisAppearTween.Reset();

			AppearTween.enabled = true;
			AppearTween.ResetTime();
			AppearTween.Reset();

			if(DevSetting.isONDebug) Debug.Log("msg : " + msg);
			// The first field is the message type only when there are at least two fields and it is
			// a number. Any other message such as "hello" gets type 0 and is shown as plain text.
			string[] split = msg.Split(',');
			int msgType = 0;
			if(split.Length < 2)
				msgType = 0;
			else
				int.TryParse(split[0], out msgType);

			// Clearing everything first leaves only the layout chosen below visible.
			GameObject.Find("PushPopup_IDLabel").GetComponent<UILabel>().text = null;
			GameObject.Find("PushPopup_Cheerup_Label").GetComponent<UILabel>().text = null;
			GameObject.Find("PushPopup_MonFind_Label").GetComponent<UILabel>().text = null;
			GameObject.Find("PushPopup_Normal_Label").GetComponent<UILabel>().text = null;

			GameObject obj1 = GameObject.Find("Alarm_Mon_type_1");
			GameObject obj2 = GameObject.Find("Alarm_Mon_type_2");
			GameObject obj3 = GameObject.Find("Alarm_Mon_type_3");

			obj1.GetComponent<UISprite>().alpha = 0;
			obj2.GetComponent<UISprite>().alpha = 0;
			obj3.GetComponent<UISprite>().alpha = 0;
			
			if(msgType == 100) //일반
			{
				DataManager.MakeCharInfo();

				// Needs at least three fields: split[1] is the numeric character index used to
				// find the face, and split[2] is shown as the name. For "100,7,abc", the face of
				// character 7 appears beside abc.
				int sender_char_idx = System.Convert.ToInt32(split[1]);
				string name = split[2];



				GameObject.Find("PushPopup_Cheerup_Label").GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_PUSH_MSG_FIX_CHEERUP);
				GameObject.Find("PushPopup_IDLabel").GetComponent<UILabel>().text = name;

				GameObject anchor = GameObject.Find("PushPopup_FaceAnchor");
				CharacterInfoSheet target_sheet = DataManager.charinfoBasicList.Find(obj => obj.index == sender_char_idx);
				
				FaceIcon = LoadAB.Instance.LoadCharFaceIcon(target_sheet, anchor);
				
			} //과제
			else if(msgType == 200)
			{
				int sender_char_idx = System.Convert.ToInt32(split[1]);
				string name = split[2];
				// The fourth field is optional; any value other than 1, 2 or 3 leaves all three
				// monster icons hidden.
				string type = (split.Length > 3 ? split[3] : null);

				GameObject.Find("PushPopup_MonFind_Label").GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_PUSH_MSG_FIX_FIND_MON);
				GameObject.Find("PushPopup_IDLabel").GetComponent<UILabel>().text = name;
				
				GameObject anchor = GameObject.Find("PushPopup_MonTypeAnchor");

				if(type == "1")
				{
					obj1.GetComponent<UISprite>().alpha = 1;
				}
				else if(type == "2")
				{
					obj2.GetComponent<UISprite>().alpha = 1;
				}
				else if(type == "3")
				{
					obj3.GetComponent<UISprite>().alpha = 1;
				}
				
			}
			else
			{
				// Only the text before the first comma is shown. "hello, world" splits into two
				// fields, the type parse fails and leaves 0, and "hello" appears.
				string text = split[0];
				GameObject.Find("PushPopup_Normal_Label").GetComponent<UILabel>().text = text;
			}
			
		}
	}
	
	void FixedUpdate () {
	}
	
	void setGameMsg(string msg)
	{
		game_msg = msg;
	}
	
}

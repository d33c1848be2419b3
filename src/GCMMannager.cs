/*
 * Receives push notifications through the GCM plugin and shows each one in an on-screen popup.
 * Start initializes the plugin, sets callbacks for errors, messages, registration, unregistration
 * and deleted messages, each of which writes a status string, and then registers with the sender
 * IDs if the plugin reports no registration. When a message table carries a "content_text" key,
 * its value goes to OnMessage. OnMessage replays the popup's tweens, clears its labels and
 * monster-type sprites, and fills them according to the comma-separated fields of the message.
 */
using UnityEngine;

public class GCMMannager : MonoBehaviour
{
    private GameObject FaceIcon;


    private TweenPosition AppearTween;
    private TweenPosition DisAppearTween;

    private string[] SENDER_IDS = { "YOUR_GCM_SENDER_ID" };

    /// <summary>
    /// Status text. The message callback appends "key=value" lines instead of replacing it, so it
    /// grows with each message until another callback overwrites it.
    /// </summary>
    private string _text = "(null)";

    public GCMMannager()
    {
    }

    static string GCMVersion = null;
		private void Awake()
		{
				// making it persist between zones.
				DontDestroyOnLoad(gameObject);
		}

    void Start()
    {
			string gcmVersion = DeviceUtil.getGCMVersion();
			GCMVersion = PlayerPrefs.GetString("GCMVersion", "0");

			// Initialize runs before any callback is set and before the registration check at the
			// end of Start.
			GCM.Initialize();

			GCM.SetErrorCallback((errorId) =>
				{
					if(DevSetting.isONDebug)
					{
						Debug.Log("Error!!! " + errorId);
						GCM.ShowToast("Error!!!");
					}
						_text = "Error: " + errorId;
				});

			GCM.SetMessageCallback((table) =>
				{
					if(DevSetting.isONDebug)
					{
						Debug.Log("Message!!!");
						GCM.ShowToast("Message!!!");
					}
						// Every payload key is appended to the status text, but only the
						// "content_text" value reaches the popup. A payload without that key
						// updates the text and shows nothing.
						foreach (string key in table.Keys)
						{
						_text += key + "=" + table[key] + System.Environment.NewLine;
						if(key.Equals("content_text"))
						{
							if(DevSetting.isONDebug)
							{
                                Debug.Log("OnMessage!!!" + table[key].ToString());
							}
                            OnMessage(table[key].ToString());
						}
					}
				});

			GCM.SetRegisteredCallback((registrationId) =>
				{
					if(DevSetting.isONDebug)
					{
						Debug.Log("Registered!!! " + registrationId);
						GCM.ShowToast("Registered!!!");
					}
						_text = "Register: " + registrationId;
				});

			GCM.SetUnregisteredCallback((registrationId) =>
				{
					if(DevSetting.isONDebug)
					{
						Debug.Log("Unregistered!!! " + registrationId);
						GCM.ShowToast("Unregistered!!!");
					}
						_text = "Unregister: " + registrationId;
				});

			GCM.SetDeleteMessagesCallback((total) =>
				{
					if(DevSetting.isONDebug)
					{
						Debug.Log("DeleteMessages!!! " + total);
						GCM.ShowToast("DeleteMessaged!!!");
					}
						_text = "DeleteMessages: " + total;
				});

			// Registration is requested only when none exists. Its result arrives through the
			// registered or error callback set above.
			if (!GCM.IsRegistered())
			{
					GCM.Register(SENDER_IDS);
			}

    }

    /// <summary>
    /// Shows the popup for one message string. When the string has at least two comma-separated
    /// fields, the first field selects the layout.
    /// </summary>
    public void OnMessage(string msg)
    {
		// Destroys the face icon left by an earlier type-100 message so that icons do not pile up
		// under the face anchor.
		if (FaceIcon) {
			DestroyObject (FaceIcon);	
		}
		GameObject goStartPos = GameObject.Find ("PushPopup_Anchor");

		if (msg != null)
		{
            // The anchor holds several TweenPosition components. Group 0 is taken as the appear
            // tween and group 100 as the disappear tween; if several share a group, the last one
            // found wins.
            TweenPosition[] arrTweenPosition = goStartPos.GetComponents<TweenPosition>();
            foreach (TweenPosition tweenPos in arrTweenPosition)
            {
                if (tweenPos.tweenGroup == 0)
                {
                    AppearTween = tweenPos;
                }
                else if (tweenPos.tweenGroup == 100)
                {
                    DisAppearTween = tweenPos;
                }
            }

            DisAppearTween.enabled = true;  // otherwise, none will happend
            // Resetting time and state restarts each tween from its start, even if it already
            // finished for an earlier message.
            DisAppearTween.ResetTime();
            DisAppearTween.Reset();

            AppearTween.enabled = true;  // otherwise, none will happend
            AppearTween.ResetTime();
            AppearTween.Reset();

			if (DevSetting.isONDebug)
			{
				Debug.Log ("msg :" + msg);
			}
            string[] tt = msg.Split(',');
			if (DevSetting.isONDebug)
			{
				foreach (string t in tt)
				{
					Debug.Log ("tt : " + t);
					
				}
			}
            // Examples: "100,5,abc" gives type 100. "hello" has one field, so type stays 0. In
            // "x,y" the first field fails to parse, and TryParse leaves type at 0.
            int type = 0;
            if (tt.Length < 2)
            {
                type = 0;
            }
            else
            {
                int.TryParse(tt[0], out type);
            }

			// All four labels and the three type sprites are blanked before branching, so only the
			// fields set by the chosen branch stay visible.
			GameObject.Find ("PushPopup_IDLabel").GetComponent<UILabel> ().text = null;
			GameObject.Find ("PushPopup_Cheerup_Label").GetComponent<UILabel> ().text = null;
			GameObject.Find ("PushPopup_MonFind_Label").GetComponent<UILabel> ().text = null;
			GameObject.Find ("PushPopup_Normal_Label").GetComponent<UILabel> ().text = null;
			
			GameObject Mon_type_1 = GameObject.Find ("Alarm_Mon_type_1");
			GameObject Mon_type_2 = GameObject.Find ("Alarm_Mon_type_2");
			GameObject Mon_type_3 = GameObject.Find ("Alarm_Mon_type_3");

			if (Mon_type_1 == null) {
				Debug.Log ("Mon_type_1 null");
			}
			if (Mon_type_2 == null) {
				Debug.Log ("Mon_type_2 null");
			}
			if (Mon_type_3 == null) {
				Debug.Log ("Mon_type_3 null");
			}
			
			Mon_type_1.GetComponent<UISprite> ().alpha = 0f;
			Mon_type_2.GetComponent<UISprite> ().alpha = 0f;
			Mon_type_3.GetComponent<UISprite> ().alpha = 0f;
			
            //type
            //100 = 행동력 풀드 링크
            //200 = 희귀몬스터 찾기
            if (DevSetting.isONDebug)
            {
                Debug.Log("Type : " + type);
            }
            if (type == 100)
            {
                // Character info is built before the sender's index (field 1) is looked up in
                // charinfoBasicList. Field 2 is the sender id shown in the label.
                DataManager.MakeCharInfo();

                int sender_char_idx = System.Convert.ToInt32(tt[1]);
                string sender_id = tt[2];
				if (DevSetting.isONDebug)
				{
					Debug.Log ("sender_char_idx : " + sender_char_idx);
					Debug.Log ("sender_id : " + sender_id);
				}
                //알림 메세지
				GameObject.Find ("PushPopup_Cheerup_Label").GetComponent<UILabel> ().text = EtcTextManager.GetEtcText (InfoText.LABEL_PUSH_MSG_FIX_CHEERUP);
				GameObject.Find ("PushPopup_IDLabel").GetComponent<UILabel> ().text = sender_id;
				GameObject PushPopup_FaceAnchor = GameObject.Find ("PushPopup_FaceAnchor");

				CharacterInfoSheet info = DataManager.charinfoBasicList.Find (obj => obj.index == sender_char_idx);
				if (DevSetting.isONDebug)
				{
					Debug.Log ("charinfo : " + info);
				}
				// The loaded icon is kept in FaceIcon so the next message can destroy it.
				FaceIcon = LoadAB.Instance.LoadCharFaceIcon (info, PushPopup_FaceAnchor);
			}
			else if (type == 200)
			{
				int sender_char_idx = System.Convert.ToInt32 (tt [1]);

				string sender_id = tt [2];
				string mon_type = null;
				// The fourth field is optional. A value of "1", "2" or "3" makes the matching
				// sprite fully visible, and anything else leaves all three hidden. For example,
				// "200,7,name,2" shows Alarm_Mon_type_2.
				if (tt.Length > 3)
				{
					mon_type = tt [3];
				}
				GameObject.Find ("PushPopup_MonFind_Label").GetComponent<UILabel> ().text = EtcTextManager.GetEtcText (InfoText.LABEL_PUSH_MSG_FIX_FIND_MON);
                
				GameObject.Find ("PushPopup_IDLabel").GetComponent<UILabel> ().text = sender_id;

                // 몬스터 타입 
                GameObject PushPopup_MonTypeAnchor = GameObject.Find("PushPopup_MonTypeAnchor");
				if (mon_type == "1")
				{
					Mon_type_1.GetComponent<UISprite> ().alpha = 1f;
                } else if (mon_type == "2")
                {
					Mon_type_2.GetComponent<UISprite> ().alpha = 1f;
                }
                else if (mon_type == "3")
                {
					Mon_type_3.GetComponent<UISprite> ().alpha = 1f;
                }
            }
			else
			{
                //기본 일반 로컬 푸쉬
				//알림 메세지
                string _msg = tt.Length > 1 ? tt[1] : tt[0];
				// Any other type shows the second field if there is one, otherwise the whole
				// message. So "hello" shows "hello", "0,hello" shows "hello", and "hi,there" also
				// falls here and shows "there".
				GameObject.Find ("PushPopup_Normal_Label").GetComponent<UILabel> ().text = _msg;
			}
        }
    }
}

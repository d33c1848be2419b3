/*
 * Sends a push test request to the server when the object named PushButton is clicked, then shows
 * an info popup.
 */
using UnityEngine;
using System;

public class TestPush : MonoBehaviour {
	void Start () {
        GameObject pushBtn = GameObject.Find("PushButton");

        UIEventListener.Get(pushBtn).onClick += BtnRunActionOnClick;
	}

    private void BtnRunActionOnClick(GameObject go)
    {
        if (go.name.Equals("PushButton"))
        {
            pushTestReq();
        }
    }

    //# 푸시 테스트
    //# ------------------
    //# I : push_test_req
    private void pushTestReq()
    {
        if (DevSetting.isONDebug)
        {
            Debug.Log("push 테스트요청 ");
        }

        WWWForm form = MakeProtocol.MakeData(HttpProtocol.push_test_req);
        // OnpushTestReq is passed as the callback; it ignores the reply text and shows the same
        // success popup for any response it receives.
        SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.push_test_req, OnpushTestReq, form, true);
    }

    private void OnpushTestReq(string wwwText)
    {
        Extensions.SetPopToSetMessage("발송 성공!", MSG_POP_TYPE.info);
    }
}

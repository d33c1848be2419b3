using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One queued server request: the protocol, the caller's handler, the form body and the destroy
/// flag passed through to the connecter.
/// </summary>
public class GreatBattleSendData
{
    public HttpProtocol msg;
    public SimpleConnecter.EventHandler ee;
    public WWWForm wwwData;
    public bool isDestory;
}

/// <summary>
/// Sends queued requests strictly one at a time; the next goes out only after the previous one's
/// reply has reached its handler.
/// </summary>
public class GreatBattleSendManager
{
    Queue<GreatBattleSendData> gbSendQueue = new Queue<GreatBattleSendData>();
    bool bSending = false;

    /// <summary>
    /// True routes requests through SimpleConnecter, false through GreatBattleConnecter; fixed at
    /// construction.
    /// </summary>
    bool bSendSimpleConnecter = true;
    public GreatBattleSendManager(bool bConnect)
    {
        bSendSimpleConnecter = bConnect;
    }

    /// <summary>
    /// Empties the queue but keeps the head entry while its reply is still in flight, so that
    /// reply is dequeued on arrival.
    /// </summary>
    public void AllClear()
    {
        GreatBattleSendData inFlight = (bSending && gbSendQueue.Count != 0) ? gbSendQueue.Peek() : null;
        gbSendQueue.Clear();
        if(inFlight != null)
            gbSendQueue.Enqueue(inFlight);
    }

    public void AddQueue(HttpProtocol msg, SimpleConnecter.EventHandler ee, WWWForm wwwData, bool isDestory)
    {
        GreatBattleSendData gbData = new GreatBattleSendData();

        gbData.msg = msg;
        gbData.ee = ee;
        gbData.wwwData = wwwData;
        gbData.isDestory = isDestory;

        gbSendQueue.Enqueue(gbData);
        Send();
    }

    void Send()
    {
        if(bSending)
            return;
        if(gbSendQueue.Count == 0)
            return;

        bSending = true;
        // Peek, not Dequeue: the entry stays at the head until SendComplete, which keeps the count
        // non-zero and the order intact.
        GreatBattleSendData GBsendData = gbSendQueue.Peek();
        if(bSendSimpleConnecter)
            SimpleConnecter.Instance.ReqSeverMsg(GBsendData.msg, SendComplete, GBsendData.wwwData, GBsendData.isDestory);
        else
            GreatBattleConnecter.Instance.ReqSeverMsg(GBsendData.msg, SendComplete, GBsendData.wwwData, GBsendData.isDestory);
    }

    void SendComplete(string wwwText)
    {
        // Cleared before the handler runs, so a request the handler queues is sent at once instead
        // of being blocked.
        bSending = false;

        // AllClear keeps the in-flight entry at the head, so this dequeues the request this reply
        // belongs to.
        GreatBattleSendData sd = gbSendQueue.Dequeue();
        sd.ee(wwwText);

        if(gbSendQueue.Count != 0)
            Send();
    }
}

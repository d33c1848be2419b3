/*
 * Runs the three entrance-ticket slots of the Great Battle screen: dims or lights each ticket
 * icon, shows a recharge countdown in the first empty slot, and opens a charge popup from the
 * button. The shared count and time live in QueryDataManager.gbAtkBaseData. UpdateTicketUI
 * refreshes the icons and restarts tickTimeChecker, Update ticks it each frame, and when it ends
 * TicketCharge adds a ticket and calls UpdateTicketUI again, so recharging repeats until all three
 * slots are full.
 */
using UnityEngine;
using System;

/// <summary>
/// Great Battle 입장권 (Entrance Ticket)
/// </summary>

public class GreatBattleTicket : MonoBehaviour
{
    [SerializeField]
    private UISprite[] tickIcon;    // 활성화 된 입장권 (Now Activated Entrance Ticket)
    [SerializeField]
    private UILabel[] minLabel;     // 입장권 재충전 분 (Entrance Ticket Recharge Minute)
    [SerializeField]
    private UILabel[] secLabel;     // 입장권 재충전 초 (Entrance Ticket Recharge Second)
    [SerializeField]
    private GameObject[] colonObj;  // 입장권 재충전 시간 표기에 필요한 콜론 오브젝트 (Colon Object)
    [SerializeField]
    private UIButton chargeButton;  // 입장권 충전 버튼 (Entrance Ticket Recharge Button)

    /// <summary>
    /// One timer serves the countdown in whichever slot is currently empty.
    /// </summary>
    TimeChecker tickTimeChecker = new TimeChecker(false);    // 입장권 재충전 시간 확인 (Entrance Ticket Recharge Time Check)

    bool bFirstCharge = true;

    public TimeChecker ticketTimeChecker
    {
        get { return tickTimeChecker; }
    }

    void Awake()
    {
        UIEventListener.Get(chargeButton.gameObject).onPress += OnChargeButton;
    }

    void OnChargeButton(GameObject go, bool isPress)
    {
        if (isPress == false)
        {
            return;
        }

        if (go.name.Equals (chargeButton.gameObject.name))
        {
            // With all three tickets held there is nothing to charge, so no popup opens.
            if (QueryDataManager.gbAtkBaseData.remainTicketCnt == 3)
            {
                return;
            }
            AudioController.PlayEx(SoundNameExtern.get_item_a);
            // Charging from held join tickets is offered first; the hunter-coin popup, which also
            // shows the recharge timer and charge limits, opens only when none are held.
            if (QueryDataManager.gbAtkBaseData.joinTicketCnt != 0)
            {
                GameObject obj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Join2", PopUpSeq.seq_2);
                obj.GetComponent<GreatBattleChargePop>().SetChargePop(null, 
                        QueryDataManager.gbAtkBaseData.joinTicketCnt, ReqTicketCharge);
            }
            else
            {
                GameObject obj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Join", PopUpSeq.seq_2);
                obj.GetComponent<GreatBattleChargePop>().SetChargePop(ticketTimeChecker, 
                        QueryDataManager.gbAtkBaseData.maxChargeCnt, 
                        QueryDataManager.gbAtkBaseData.remainChargeCnt, ReqHunterCharge);
            }
        }
    }

    void ReqHunterCharge()
    {
        // A hunter charge needs at least 10 coins and a remaining charge count above zero;
        // otherwise a warning is shown and no request is sent.
        if (QueryDataManager.gbAtkBaseData.haveHunterCoin < 10)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_NOT_ENOUGH_HUNTER_COIN, MSG_POP_TYPE.Warning);
            return;
        }

        if (QueryDataManager.gbAtkBaseData.remainChargeCnt <= 0)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_EXCEED_CHARGE_CNT, MSG_POP_TYPE.Warning);
            return;
        }

        // On reply, UpdateTicketUI redraws the slots from the refreshed counts.
        GreatBattleReceiver.Instance.ReqTicketChargeToHunter(UpdateTicketUI);
    }

    void ReqTicketCharge()
    {
        GreatBattleReceiver.Instance.ReqTicketChargeToJoinTicket(UpdateTicketUI);
    }

    /// <summary>
    /// 현재 입장권 개수를 갱신한다. (Update Current Ticket Count)
    /// </summary>
    public void UpdateTicketCnt()
    {
        // All three slots are reset to dimmed with no timer, and then the held tickets are lit
        // from slot 0. For example, remainTicketCnt 1 lights slot 0, dims slots 1 and 2, and puts
        // the countdown in slot 1.
        int i = 0;

        for (i = 0; i < 3; i++)
        {
            tickIcon[i].alpha = 0.3f;
            minLabel[i].gameObject.SetActive(false);
            secLabel[i].gameObject.SetActive(false);
            colonObj[i].SetActive(false);
        }

        for (i = 0; i < QueryDataManager.gbAtkBaseData.remainTicketCnt; i++)
        {
            tickIcon[i].alpha = 1f;

            if (i >= 3)
            {
                break;
            }
        }

        // The countdown goes in the slot at index remainTicketCnt, the next one to fill.
        if (QueryDataManager.gbAtkBaseData.remainTicketCnt < 3)
        {
            minLabel[QueryDataManager.gbAtkBaseData.remainTicketCnt].gameObject.SetActive(true);
            secLabel[QueryDataManager.gbAtkBaseData.remainTicketCnt].gameObject.SetActive(true);
            colonObj[QueryDataManager.gbAtkBaseData.remainTicketCnt].SetActive(true);
        }
    }

    /// <summary>
    /// 입장권 UI를 갱신시킨다. (Update Entrance Tikcet's UI)
    /// </summary>
    public void UpdateTicketUI()
    {
        int oldTicket = 0;

        oldTicket = QueryDataManager.gbAtkBaseData.remainTicketCnt;

        UpdateTicketCnt();

        // The timer restarts only while a slot is empty, and TicketCharge is called when it ends.
        if (oldTicket < 3)
        {
            tickTimeChecker.SetTimeChecker(QueryDataManager.gbAtkBaseData.remainTicketTime, TicketCharge);

            bFirstCharge = false;
        }
    }

    void TicketCharge()
    {
        // The new ticket's countdown begins from the full charge time, and UpdateTicketUI restarts
        // the timer if a slot is still empty.
        QueryDataManager.gbAtkBaseData.remainTicketCnt++;
        QueryDataManager.gbAtkBaseData.remainTicketTime = QueryDataManager.gbAtkBaseData.chargeTicketTime;
        UpdateTicketUI();
    }

    void Update()
    {
        int nTicketCnt = 0;
        int remainCnt = 0;
        nTicketCnt = QueryDataManager.gbAtkBaseData.remainTicketCnt;
        remainCnt = QueryDataManager.gbAtkBaseData.remainTicketTime;

        // The labels are written before TimeUpdate, so they show the value from before this
        // frame's tick.
        if (nTicketCnt < 3)
        {
            minLabel[nTicketCnt].text = tickTimeChecker.MinuteStr;
            secLabel[nTicketCnt].text = tickTimeChecker.SecondStr;
            tickTimeChecker.TimeUpdate();
        }
    }
}

/*
 * Icon that signals running great battle events and opens their details popup. Awake collects
 * tagged children into two dictionaries keyed by object name, then shows the ellipse mark and
 * hides the exclamation mark. SetEventData loads event entries from query data into the event
 * manager. Update advances the manager every frame and swaps the two marks when the running state
 * changes. Pressing BT_Effect opens the accident popup with the texts of the events currently
 * running.
 */
using UnityEngine;
using System.Collections.Generic;
public class GreatBattleAlarm : MonoBehaviour
{
    private GreatBattleEventManager eventManager = new GreatBattleEventManager();

    private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();

    void Awake()
    {
        GetUIElementList();
        // Needs children named Exclamationmark and Ellipse tagged "element"; without them the
        // indexer throws KeyNotFoundException.
        UIElementDic["Exclamationmark"].SetActive(false);
        UIElementDic["Ellipse"].SetActive(true);
    }

    public bool IsAlarm()
    {
        return eventManager.IsRunEvent();
    }

    void GetUIElementList()
    {
        var arrTransforms = base.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform t in arrTransforms)
        {
            if (t.gameObject.CompareTag("bt_element"))
            {
                // Dictionary.Add throws on a duplicate key, so tagged children need unique names.
                BtnObj.Add(t.name, t.gameObject);
                UIEventListener.Get(t.gameObject).onPress += BtnRunAction;
            }
            else if (t.gameObject.CompareTag("element"))
            {
                UIElementDic.Add(t.name, t.gameObject);
            }
        }
    }

    void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress) return;

        if (go.name.Equals("BT_Effect"))
        {
            GreatBattleAccidentPop pop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Accident", PopUpSeq.seq_2).GetComponent<GreatBattleAccidentPop>();

            pop.EventUpdate(eventManager.GetRunEventText());
            AudioController.PlayEx(SoundNameExtern.click_clear);
        }
    }


    public void SetEventData()
    {
        // An empty list clears every event. A non-empty list only adds, and the manager skips
        // texts it already holds, so events already stored keep their timers.
        if(QueryDataManager.gbBaseRefreshData.eventInfoList.Count == 0)
        {
            eventManager.ResetEventData();
            return;
        }

        foreach (GreatBattleEventInfo info in QueryDataManager.gbBaseRefreshData.eventInfoList)
        {
            eventManager.AddEventData(info.eventText, info.eventTime, info.waitTime);
        }
    }

    void Update()
    {
        eventManager.UpdateEvent();

        // The activeSelf checks limit the swap to frames where the running state has changed.
        if(eventManager.IsRunEvent() == true && UIElementDic["Exclamationmark"].activeSelf == false)
        {
            UIElementDic["Exclamationmark"].SetActive(true);
            UIElementDic["Ellipse"].SetActive(false);
        }
        else if(eventManager.IsRunEvent() == false && UIElementDic["Ellipse"].activeSelf == false)
        {
            UIElementDic["Exclamationmark"].SetActive(false);
            UIElementDic["Ellipse"].SetActive(true);
        }
    }
}

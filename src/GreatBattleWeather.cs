using UnityEngine;
using System;

/// <summary>
/// Great Battle 날씨 (Weather Of Great Battle)
/// </summary>

public class GreatBattleWeather : MonoBehaviour
{
    [SerializeField]
    private GameObject fireObj;     // 화염 날씨 오브젝트 (Fire Weather Object)
    [SerializeField]
    private GameObject windObj;     // 바람 날씨 오브젝트 (Wind Weather Object)
    [SerializeField]
    private GameObject lightObj;    // 번개 날씨 오브젝트 (Light Weather Object)

    [SerializeField]
    private UILabel minLabel;       // 날씨 변동 시간 (분) (Weather Change Time(Minute))
    [SerializeField]
    private UILabel secLabel;       // 날씨 변동 시간 (초) (Weather Change Time(Second))
    [SerializeField]
    private GameObject colonObj;    // 날씨 변경 시간에서 표기되는 콜론 오브젝트 (Colon Object On The Weather Change Time)
    [SerializeField]
    private GameObject changeObj;   // 날씨가 변경될 예정일 때 표시되는 이펙트 오브젝트 (Effect Object That Is Displayed When The Weather Is Scheduled To Change)

    [SerializeField]
    private UIButton explainButton; // 날씨 설명 팝업 버튼 (Weather Description Popup Button)

	private GameObject explainPop;  // 날씨 설명 팝업 (Weather Description Popup)

    TimeChecker weatherTimeCheck = new TimeChecker(false);
    int nWeather = 0;
    
    void Awake()
    {
        // This one handler serves both the explain button and the popup's background, telling them
        // apart by object name.
        UIEventListener.Get(explainButton.gameObject).onPress += BtnRunAction;

        fireObj.SetActive(false);
        windObj.SetActive(false);
        lightObj.SetActive(false);
    }

    void BtnRunAction(GameObject go, bool isPress)
    {
        if (isPress == false)
        {
            return;
        }

        if (go.name.Equals(explainButton.gameObject.name))
        {
            // Each press creates a new popup, and explainPop keeps only the latest one, which is
            // the one the background press destroys.
            explainPop = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/GB_Weather_Explain", PopUpSeq.seq_2);
            // The children are searched by name for the background and the three icon anchors;
            // anchors whose weapon entry is missing get no icon.
            Transform[] midComp = explainPop.GetComponentsInChildren<Transform>();

            for (int i = 0; i < midComp.Length; ++i)
            {
                if (midComp[i].name.Equals("MenuOutBackGround"))
                {
                    UIEventListener.Get(midComp[i].gameObject).onPress += BtnRunAction;
                }

                if (midComp[i].name.Equals("Anchor_Fire"))
                {
                    // Each anchor maps to a fixed index: 60001 for fire, 60002 for wind and 60003
                    // for light.
                    GreatBattleWepInfo wepInfo = DataManager.GreatBattleWepList.Find(obj => obj.index == 60001);

                    if (wepInfo != null)
                    {
                        LoadAB.Instance.LoadGBItemIcon(wepInfo, midComp[i].gameObject);
                    }
                }

                if (midComp[i].name.Equals("Anchor_Light"))
                {
                    GreatBattleWepInfo wepInfo = DataManager.GreatBattleWepList.Find(obj => obj.index == 60003);

                    if (wepInfo != null)
                    {
                        LoadAB.Instance.LoadGBItemIcon(wepInfo, midComp[i].gameObject);
                    }
                }

                if (midComp[i].name.Equals("Anchor_Wind"))
                {
                    GreatBattleWepInfo wepInfo = DataManager.GreatBattleWepList.Find(obj => obj.index == 60002);

                    if (wepInfo != null)
                    {
                        LoadAB.Instance.LoadGBItemIcon(wepInfo, midComp[i].gameObject);
                    }
                }
            }
        }
        else if (go.name.Equals("MenuOutBackGround"))
        {
            Destroy(explainPop);
        }
    }

    public void UpdateWeather()
    {
        // Outside the attack phase every weather object is hidden and nWeather is reset to 0,
        // so a later call with the previous weather shows it again.
        if (QueryDataManager.gbBaseData.isAttackProcess == false)
        {
            fireObj.SetActive(false);
            windObj.SetActive(false);
            lightObj.SetActive(false);
            nWeather = 0;

            return;
        }

        // The countdown and change effect are shown only when weatherTime is between 1 and 29; a
        // value of zero skips them.
        if (QueryDataManager.gbBaseRefreshData.weatherTime != 0)
        {
            if (QueryDataManager.gbBaseRefreshData.weatherTime < 30)
            {
                weatherTimeCheck.SetTimeChecker(
                        QueryDataManager.gbBaseRefreshData.weatherTime, null);
                minLabel.gameObject.SetActive(true);
                secLabel.gameObject.SetActive(true);
                colonObj.gameObject.SetActive(true);
                changeObj.SetActive(true);

            }
        }

        // Objects are toggled only when the weather value changes, so repeated refreshes with the
        // same value stop here.
        if (nWeather == QueryDataManager.gbBaseRefreshData.weather)
        {
            return;
        }

        nWeather = QueryDataManager.gbBaseRefreshData.weather;

        // 0 shows nothing, 1 light, 2 wind and 3 fire; any other value leaves the objects as they
        // were.
        if (nWeather == 0)
        {
            fireObj.SetActive(false);
            windObj.SetActive(false);
            lightObj.SetActive(false);
                
        }
        else if (nWeather == 1)
        {
            fireObj.SetActive(false);
            windObj.SetActive(false);
            lightObj.SetActive(true);
        }
        else if (nWeather == 2)
        {
            fireObj.SetActive(false);
            windObj.SetActive(true);
            lightObj.SetActive(false);
        }
        else if (nWeather == 3)
        {
            fireObj.SetActive(true);
            windObj.SetActive(false);
            lightObj.SetActive(false);
        }
    }

    void Update()
    {
        // Once the timer ends, the labels, colon and effect stay hidden until UpdateWeather sets a
        // new countdown.
        weatherTimeCheck.TimeUpdate();

        if (weatherTimeCheck.IsTimeEnd == false)
        {
            minLabel.text = weatherTimeCheck.SecondStr;
            secLabel.text = weatherTimeCheck.milliSecStr;
        }
        else
        {
            minLabel.gameObject.SetActive(false);
            secLabel.gameObject.SetActive(false);
            colonObj.gameObject.SetActive(false);
            changeObj.SetActive(false);
        }
    }
}

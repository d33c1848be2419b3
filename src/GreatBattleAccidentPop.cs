/*
 * Popup that lists the great battle events currently running. EventUpdate hides every message
 * label and state object, then shows the accident object together with either the no-message label
 * when the list is empty, or the fever object and one label per event text. Pressing the close
 * object plays a click sound, clears a back-button registration and destroys the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class GreatBattleAccidentPop : MonoBehaviour
{
    [SerializeField]
    private UILabel[] msgLabel;
    [SerializeField]
    private GameObject nonMsgLabel;
    [SerializeField]
    private GameObject accidientObj;
    [SerializeField]
    private GameObject feverObj;
    [SerializeField]
    private GameObject closeObj;

    void Awake()
    {
        UIEventListener.Get(closeObj).onPress += BtnRunAction;
    }

	private void BtnRunAction(GameObject go, bool isPress)
	{
		// Only the press-down half of the event acts; release is ignored.
		if (!isPress)
			return;

		AudioController.PlayEx(SoundNameExtern.click_clear);
		AppExitForAndroid.ClearOnBackPopBtn ();
		DestroyObject(this.gameObject);
	}

    public void EventUpdate(List<string> eventStr)
    {
        for(int i=0;i< msgLabel.Length; ++i)
        {
            msgLabel[i].gameObject.SetActive(false);
        }

        nonMsgLabel.SetActive(false);
        accidientObj.SetActive(false);
        feverObj.SetActive(false);

        if(eventStr.Count == 0)
        {
            accidientObj.SetActive(true);
            nonMsgLabel.SetActive(true);
        }
        else
        {
            feverObj.SetActive(true);
            accidientObj.SetActive(true);

            for (int i = 0; i < eventStr.Count; ++i)
            {
                msgLabel[i].text = eventStr[i];
                msgLabel[i].gameObject.SetActive(true);

                // Stops after index 2, so at most three texts appear. For example, five events
                // fill labels 0 to 2 and the rest are dropped. msgLabel needs at least as many
                // entries as the texts shown.
                if (i >= 2)
                    break;
            }
        }
    }

}

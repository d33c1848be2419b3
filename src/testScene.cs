/*
 * Counts i from 0 to 9 in a coroutine and pauses at 3, 6 and 8. At each pause it shows a popup and
 * yields frame by frame until the popup callback clears isStop. Test_Yes is the shared callback:
 * it clears the flag and destroys the popup held in YesNoPop, so that field must point at the
 * popup being waited on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class testScene : MonoBehaviour
{

	private int ScriptCounter;
	private GameObject YesNoPop;
	/// <summary>
	/// Starts true so the first wait, at i == 3, blocks. The later pauses set it back to true
	/// before showing their popups.
	/// </summary>
	private bool isStop = true;
	// Use this for initialization
	void Start ()
	{	
		Debug.Log ("start!");
		StartCoroutine (testRun());
	}

	IEnumerator Run1()
	{
		// After the 10 second delay, all 100 log lines print in a single frame, because the loop
		// has no yield.
		yield return new WaitForSeconds(10);

		int i =0;
		while(i<100)
		{
			Debug.Log ("Run1! : "+i);
			i++;
		}
	}
	IEnumerator Run2()
	{
		yield return null;
		Debug.Log ("Run2!");
	}
	IEnumerator Run3()
	{
		yield return null;
		Debug.Log ("Run3!");
	}
	IEnumerator Run4()
	{
		yield return null;
		Debug.Log ("Run4!");
	}

	IEnumerator testRun()
	{
		string showmsg = null;
		int i = 0;
		while (i < 10) {
			if(i == 3)
			{
					YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
					showmsg =  string.Format("이것은 i가 {0}일때 멈춥니다.", i);

					YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop( 
					          showmsg,
					          new YesNoMsgPop.PopEventListener(Test_Yes), 
					          new YesNoMsgPop.PopEventListener(Test_Yes), 
					          SoundNameExtern.click_equip, 
					SoundNameExtern.click_clear );
				// Resumes once per frame until Test_Yes sets isStop to false.
				while(isStop)
				{
					Debug.Log("Wait BtnAction i===3! ");
					yield return 0;
				}
			}else if(i == 6)
			{
				// The reset is needed because the i == 3 pause left isStop false, and without it
				// this wait would pass at once.
				isStop = true;
				YesNoPop= Extensions.SetPopToSetMessage("아이가 6입니다! 자동으로 넘어감.!", MSG_POP_TYPE.info,new MsgPop.OnCloseEventHandler(Test_Yes)); 
			
				while(isStop)
				{
					Debug.Log("Wait BtnAction i == 6! ");
					yield return 0;
				}
				
			}else if(i == 8)
			{
				isStop = true;
				YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
				showmsg =  string.Format("이것은 i가 {0}일때 멈춥니다.", i);
				
				YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop( 
				                                               showmsg,
				                                               new YesNoMsgPop.PopEventListener(Test_Yes), 
				                                               new YesNoMsgPop.PopEventListener(Test_Yes), 
				                                               SoundNameExtern.click_equip, 
				                                               SoundNameExtern.click_clear );
				
				while(isStop)
				{
					Debug.Log("Wait BtnAction i == 8! ");
					yield return 0;
				}
				
			}
			Debug.Log ("i = "+i);
			i++;
		}
		yield return 0;


	}

	private void Test_Yes()
	{
		// Releases whichever wait loop is running. YesNoPop is overwritten by each pause, so only
		// the latest popup is destroyed.
		isStop = false;
		DestroyImmediate(YesNoPop);
	}
	
	
	public delegate void OnTestDone();
	public static event OnTestDone onTestDone;


}

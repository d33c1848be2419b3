/*
 * Draws a full-width test button that rewrites each UILabel whose text exactly matches a TestStr
 * entry.
 */
using UnityEngine;
using System.Linq;

public class AppLauncher : MonoBehaviour {
		
	void Awake ()
	{
	}
	
	void Start () 
	{
	
	}
	
	void OnGUI ()
	{
		if (GUILayout.Button("test", GUILayout.Width(Screen.width), GUILayout.Height(50)))
		{
			string[] TestStr = new string[6] {"안녕하세요!", "언어변환 테스트!", "123하하하", "나나나 나나나", "유후!", "친구" };
			string[] Replace_TestStr = new string[6] { "Hellow!", "TestOfLangTran!", "123Hahaha", "nanana nanana", "UHuh!", "Friend" };
			
			UILabel[] ObjArray = FindObjectsOfType(typeof(UILabel)) as UILabel[];

			int temp_idx = 0;
			ObjArray.ToList().ForEach(label_obj =>
			{
				// Reset for each label so the index stays in step with TestStr. The two arrays
				// must keep the same length and order.
				temp_idx = 0;
				TestStr.ToList().ForEach(obj =>
				{
					if (label_obj.text.Equals(obj))
					{
						label_obj.text = Replace_TestStr[temp_idx];
					}

					temp_idx++;
				});
			});
		}
	}
}

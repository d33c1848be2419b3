/*
 * Steps the current scene backward or forward through the SCENE_INFO values when the BackScene or
 * NextScene object is pressed. After each step, the resulting scene name is shown in sceneLabel.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {
	public UILabel sceneLabel;
	void Start () {
		GameObject backBtn = GameObject.Find ("Test_Back");
		GameObject frontBtn = GameObject.Find ("Test_front");
		UIEventListener.Get (backBtn).onPress += OnClickTestBack;
		UIEventListener.Get (frontBtn).onPress += OnClickTestFront;

		GameObject nextScene = GameObject.Find ("NextScene");
		GameObject prevScene = GameObject.Find ("BackScene");
		
		UIEventListener.Get (nextScene).onPress += OnClickSFront;
		UIEventListener.Get (prevScene).onPress += OnClickSBack;
	}
	void OnClickSBack(GameObject obj, bool isPress)
	{
		// Only the press-down event acts, because the release also fires this handler with isPress
		// false.
		if (!isPress) {
			return;	
		}		
		
		SCENE_INFO _info = SceneManager.GetCurrentSceneInfo ();
		int _input = (int)_info;

		// At index 0 nothing changes and the label just repeats the current scene; otherwise index
		// 3 becomes 2, for example.
		if (_input > 0) {
			_input--;
			
			_info =(SCENE_INFO)_input;
			SceneManager.SetCurrentScene(_info,null);	
		}
		
		sceneLabel.text = SceneManager.GetCurrentSceneInfo().ToString();
	}
	
	void OnClickSFront(GameObject obj, bool isPress)
	{
		if (!isPress) {
			return;	
		}
		SCENE_INFO _info = SceneManager.GetCurrentSceneInfo ();
		int _input = (int)_info;

		// An index of 28 or more is not advanced, so 27 goes to 28 but 28 stays put.
		if (_input < 28) {
			_input++;
			
			_info =(SCENE_INFO)_input;
			SceneManager.SetCurrentScene(_info,null);	
		}		
		sceneLabel.text = SceneManager.GetCurrentSceneInfo().ToString();
	}
	
	
	void OnClickTestBack(GameObject obj, bool isPress)
	{
		if (!isPress) {
			return;
		}	
	}
	
	void OnClickTestFront(GameObject obj, bool isPress)
	{
		if (!isPress) {
			return;
		}	
	}	
}

/*
 * Starts the scene-change coroutine that moves to the main lobby.
 */
using UnityEngine;

public class tempBACKTOMAIN : MonoBehaviour {
	void loadMainScene()
	{
		Debug.Log ("go back to main lobby");
		StartCoroutine (SceneManager.MoveSceneFromName (SCENE_INFO.MAIN_LOBBY));
	}
}

/*
 * Creates an AudioController object from Resources when none with that name exists in the scene.
 */
using UnityEngine;

public class testmainScene : MonoBehaviour
{
	void Start ()
	{	
		if (GameObject.Find ("AudioController") == null) {
			GameObject loadedObject = Instantiate (Resources.Load ("SndPrefabs/AudioController")) as GameObject;
			// Removes the "(Clone)" suffix so later Find calls match this object.
			loadedObject.transform.name = "AudioController";
		}


	}

}

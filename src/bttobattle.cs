using UnityEngine;

public class bttobattle : MonoBehaviour {

	// Use this for initialization
	void Start () {

	
	}
	/// <summary>
	/// Loads the battle scene by name; the scene must be in the build settings.
	/// </summary>
	void battleLoad () {
		Application.LoadLevel ("Battle_Scene");
	}
	

}

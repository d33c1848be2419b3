/*
 * If rewardbgeff01 is playing at start, plays rewardbgeff02 after a delay equal to the clip length
 * times its absolute speed.
 */
using UnityEngine;

public class tempEff_Ctrl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if ( animation.IsPlaying ("rewardbgeff01") )
		{
			Invoke ("eff_loop", animation ["rewardbgeff01"].length * Mathf.Abs (animation ["rewardbgeff01"].speed));
		}
	}

	void eff_loop()
	{
		animation.Play ("rewardbgeff02");		
	}
}

/*
 * Waits WaitTime seconds after Start or Reset, then optionally destroys its GameObject and fires
 * OnExit once; Reset also drops every OnExit subscriber.
 */
using UnityEngine;
 

public class WaitTimeAndCallFunction : MonoBehaviour {

	public float WaitTime = 1;
	public bool autoDestory = true;
	public delegate void EventExit();
	public event EventExit OnExit;
	float startTime = 0;
	bool isRun = false;


	void Start () {
		this.startTime = Time.time;
		isRun = true;
	}
 
	public void Reset()
	{
		this.startTime = Time.time;
		isRun = true;

		OnExit = null;
	}
 
	void Update () {

		if(isRun == false)
		{
			return;
		}

		if(Time.time > startTime + WaitTime)
		{
			if(autoDestory)
			{
				// Unity defers Destroy to the end of the frame, so OnExit still runs below.
				DestroyObject(this.gameObject);
			}

			if (OnExit != null)
			{
				OnExit();
				OnExit = null;
			}
		}
	}
}

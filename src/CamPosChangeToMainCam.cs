using UnityEngine;

/// <summary>
/// The battle camera of a 3D action. SetCam plays one camera move: the normal action's clip
/// "Cam_&lt;n&gt;" (n from the battle's shuffled list), or the skill's default clip. When the move has
/// played, OnExit is raised once so the battle goes back to the main camera.
/// </summary>
public class CamPosChangeToMainCam : MonoBehaviour
{
	public delegate void ExitEventHandler();
	public event ExitEventHandler OnExit;

	public bool isNormalCamPlay;

	private bool isRun;

	public void SetCam(int camIdx)
	{
		Animation ani = GetComponentInChildren<Animation>();
		if (ani != null)
		{
			if (isNormalCamPlay)
				ani.Play(string.Format("Cam_{0}", camIdx));
			else
				ani.Play();
		}
		isRun = true;
	}

	void LateUpdate()
	{
		if (!isRun)
			return;
		Animation ani = GetComponentInChildren<Animation>();
		if (ani != null && ani.isPlaying)
			return;

		isRun = false;
		if (OnExit != null)
			OnExit();
	}
}

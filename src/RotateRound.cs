using UnityEngine;

public class RotateRound : MonoBehaviour {

    public float mRotationSpeed;                                        // 도는속도.
    public bool isForward = true;                                       // Forward or Back
                                                                        // Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (isForward)
        {
            // Multiplying by deltaTime makes the speed a per-second rate, independent of frame
            // rate.
            transform.RotateAroundLocal(Vector3.forward, mRotationSpeed * Time.deltaTime);
        }
        else
        {
            // The back axis spins the opposite way.
            transform.RotateAroundLocal(Vector3.back, mRotationSpeed * Time.deltaTime);
        }
        
	}
}

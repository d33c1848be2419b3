using UnityEngine;

/// <summary>
/// Center on the game object on enable.
/// </summary> 
public class UITargetTo : MonoBehaviour
{ 
    public SpringPanel.OnFinished onFinished; 	
	/// <summary>
	/// Target panel.
	/// </summary>

	public UIDraggablePanel mDrag;

	// Object to center on
	GameObject mTargetObject;
 
	public GameObject targetObject { 
		// Target game object
		get { return mTargetObject; }
		// Setting a target recenters at once, and Recenter then clears it.
		set { mTargetObject = value; Recenter(); } 
	} 

	/// <summary> 
	/// Recenter on the target object when enabled. 
	/// </summary> 

	void OnEnable() { 
		Recenter();
	} 

	/// <summary>
	/// Recenter again once dragging has finished.
	/// </summary>

	void OnDragFinished () { 
		if (enabled) Recenter(); 
	} 

	/// <summary>
	/// Recenter the draggable list on the target object.
	/// </summary>
 
	public void Recenter () { 
		if (mTargetObject == null) return;  
		Transform trans = mDrag.panel.cachedTransform; 

		Vector3 targetPos = targetPosition;
		// targetPosition is read in the local space of the panel's parent and turned into a world
		// point here.
		targetPos = trans.parent.TransformPoint(targetPos); 

		mDrag.currentMomentum = Vector3.zero; 

		// Figure out the difference between the chosen child and the panel's center in local coordinates
		Vector3 cp = trans.InverseTransformPoint(mTargetObject.transform.position); 
		Vector3 cc = trans.InverseTransformPoint(targetPos); 
		Vector3 offset = cp - cc; 
		 
		// Axes the panel cannot drag on (scale 0) get no offset, so the spring moves along
		// draggable axes only.
		if (mDrag.scale.x == 0f) 		offset.x = 0f;  
		if (mDrag.scale.y == 0f) 		offset.y = 0f; 			
		if (mDrag.scale.z == 0f) 		offset.z = 0f;  

		// Spring the panel to this calculated position 
		SpringPanel.Begin(mDrag.gameObject, trans.localPosition - offset, springStrength).onFinished = onFinished; 
		
		// We don't want to retain this reference
		mTargetObject = null;
	}  

	public float springStrength = 8f; 
	public Vector3 targetPosition;

} 

/*
 * Builds one inactive scene holding a viewport camera, a draggable list with a centring helper, a
 * holder that follows a body, a timed effect, a reversed intro clip, a spinner and a background
 * loader, then switches it on. One step checks the values set at start. Moving the targets and
 * polling until the list reports it is centred then checks the results that need several frames.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The small behaviours scenes and prefabs hold, running in the frame loop together: the viewport
/// camera fits its corners, the list springs to its target, a holder follows its body, the timed
/// call fires once and removes its object, and the intro clip plays backward from its end.
/// </summary>
public class DevScreenBehaviourTests
{
	[Fact]
	public void SceneBehavioursComputeTheirValuesInTheLoop()
	{
		GameHost.Begin("DevScreenBehaviour", SCENE_INFO.NONE);
		GameObject root = GameHost.Obj("SceneRoot");
		// The root stays inactive while it is wired, so no component's Awake or OnEnable runs
		// before its fields are set; the SetActive(true) below switches it on.
		root.SetActive(false);
		UIViewport viewport = GameHost.Add<UIViewport>("ViewportCam", root);
		viewport.sourceCamera = GameHost.Add<Camera>("UICamera", root);
		viewport.topLeft = GameHost.Obj("TopLeft", root).transform;
		viewport.topLeft.position = new Vector3(128f, 540f, 0f);
		viewport.bottomRight = GameHost.Obj("BottomRight", root).transform;
		viewport.bottomRight.position = new Vector3(768f, 180f, 0f);
		viewport.fullSize = 2f;

		UIDraggablePanel list = GameHost.Add<UIDraggablePanel>("List", root);
		list.gameObject.AddComponent<UIPanel>();
		UITargetTo targetTo = list.gameObject.AddComponent<UITargetTo>();
		targetTo.mDrag = list;
		GameObject item = GameHost.Obj("Item", list.gameObject);
		item.transform.localPosition = new Vector3(300f, 40f, 0f);
		bool centered = false;
		targetTo.onFinished = () => centered = true;

		GameObject body = GameHost.Obj("Body", root);
		body.transform.localPosition = new Vector3(0f, 30f, 0f);
		ParentTranformAdjust holder = GameHost.Add<ParentTranformAdjust>("Holder", root);
		GameHost.Obj("Weapon", holder.gameObject);
		holder.body = body;
		holder.yAxis = 5f;

		WaitTimeAndCallFunction timed = GameHost.Add<WaitTimeAndCallFunction>("Effect", root);
		timed.WaitTime = 0.5f;
		int exits = 0;
		timed.OnExit += () => exits++;

		Animation anchor = GameHost.Add<Animation>("UiAnchor", root);
		anchor.AddClip(new AnimationClip { length = 1f }, "Anchor_In");
		SceneAnimationLoader intro = GameHost.Add<SceneAnimationLoader>("SceneAnimationLoader", root);
		intro.UiAnchor = anchor.gameObject;
		intro.AnchorAni = "Anchor_In";
		GameHost.Add<RotateRound>("Spinner", root).mRotationSpeed = 1f;
		GameHost.Add<BGLoader>("BGLoader", root);
		root.SetActive(true);

		EngineHost.Step();
		// The expected rect equals the corners over a 1280 by 720 screen: 128/1280 = 0.1, 180/720
		// = 0.25, (768-128)/1280 = 0.5 and (540-180)/720 = 0.5; the size 1 is fullSize 2 times
		// that 0.5 height.
		Assert.Equal(new Rect(0.1f, 0.25f, 0.5f, 0.5f), viewport.camera.rect);
		Assert.Equal(1f, viewport.camera.orthographicSize);
		// 35 is the body's y of 30 plus yAxis 5, and after the body moves to 50 it becomes 55.
		Assert.Equal(35f, holder.transform.localPosition.y);
		Assert.True(anchor.IsPlaying("Anchor_In"));
		Assert.Equal(-1f, anchor["Anchor_In"].speed);

		targetTo.targetObject = item;
		body.transform.localPosition = new Vector3(0f, 50f, 0f);
		Assert.True(GameHost.Run(() => centered));
		// The list moves by the item's negated x, from 300 to -300, while its y stays 0 even
		// though the item sits at 40.
		Assert.Equal(-300f, list.transform.localPosition.x, 1);
		Assert.Equal(0f, list.transform.localPosition.y);
		Assert.Equal(55f, holder.transform.localPosition.y);
		Assert.Equal(1, exits);
		Assert.Null(GameObject.Find("Effect"));
		Assert.False(anchor.isPlaying);
		GameHost.NoExceptions();
	}
}

using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Copies this TweenAlpha's settings onto a new TweenAlpha on each listed UIPanel so they fade
/// together.
/// </summary>
public class PannelAlphaTween : TweenAlpha {
	public bool findAutoPanel;
	// first time true, off
	public bool isOnOffGameObjectFirstTimeOff;
	// 패널과 그 하위 항목들 관리, TweenAlpha 를 컴퍼넌트로 붙인다.
	public List<UIPanel> AlphaPanelList = new List<UIPanel>();

	//무조건 꺼져있을것들
	public List<GameObject> OnOffGameObject = new List<GameObject>();

	//내가 만든 trweenAlpha
	public List<TweenAlpha> TweenAlphalList = new List<TweenAlpha>();

	private TweenAlpha tweenAlpher;

	public void Init() {
		// Init must run before Play or Reset; it adds new components on each call, so calling it
		// twice doubles the tweens.
		tweenAlpher = transform.GetComponent<TweenAlpha>();

		if (findAutoPanel ) {
			AlphaPanelList.Clear();
			UIPanel [] a = transform.GetComponentsInChildren<UIPanel>();
			// With findAutoPanel on, this replaces the list set in the Inspector, and includes a
			// UIPanel on this object as well.
			AlphaPanelList = a.ToList();
		}
		// TweenAlpha 생성, UIPanel 컴퍼넌트 붙일 객체에
		AlphaPanelList.ForEach( (UIPanel obj) => {
			TweenAlpha a = obj.gameObject.AddComponent<TweenAlpha>();
			a.isUseLoopCount = tweenAlpher.isUseLoopCount;
			a.LoopCount = tweenAlpher.LoopCount;
			a.from = tweenAlpher.from;
			a.to = tweenAlpher.to;
			a.delay = tweenAlpher.delay;
			a.duration = tweenAlpher.duration;
			a.animationCurve = tweenAlpher.animationCurve;
			a.ignoreTimeScale = tweenAlpher.ignoreTimeScale;
			a.tweenGroup = tweenAlpher.tweenGroup;
			a.eventReceiver = tweenAlpher.eventReceiver;
			a.callWhenFinished = tweenAlpher.callWhenFinished;
			a.style = tweenAlpher.style;
			a.method = tweenAlpher.method;
			TweenAlphalList.Add(a);
		});

		//시작 부분 값 적용해 디스테이블 시킨다. tween alpha 에 보여줄값을 넣지 최초 실행되는 곳
		if (isOnOffGameObjectFirstTimeOff) {
			OnOffGameObject.ForEach( (GameObject obj) => {
				obj.SetActive(false);
			});
		}
	}

	// 모든 tween 초기화
	public void Reset() {
		TweenAlphalList.ForEach( (TweenAlpha obj) => {
			obj.Reset();
		});
	}

	public void SetOnOffGameObject(bool isOn) {
		OnOffGameObject.ForEach( (GameObject obj) => {
			obj.SetActive(isOn);
		});
	}

	// active 상태 또는 forward 상태면 보여준다. 그 방향 상태로
	public void Play(bool forward) {
		TweenAlphalList.ForEach( (TweenAlpha obj) => {
			if ( !forward ) {
				// Going backward means fading in again from 0 to 1 forward, which overwrites from
				// and to on every copy for good.
				obj.Reset();
				obj.from = 0f;
				obj.to = 1f;
				obj.Play( true );
			}else{
				obj.Play(forward);
			}
		} );
	}

}

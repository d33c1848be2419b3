/*
 * Slides a lobby action banner in and out and routes presses on the banner and two lobby buttons.
 * ActionBannerViewBtnReg must run first: it wires the buttons, picks the two tweens and loads the
 * banner. The static isShowActionBanner flag is shared by every instance and decides which tween
 * the next toggle plays.
 */
using UnityEngine;
using System.Linq;

public class ActionBannerContoler : MonoBehaviour {
		
		public GameObject ActionBannerAnchor;
		private TweenPosition ActionBannerIn;
		private TweenPosition ActionBannerOut;
		private bool isActionBannerHide;
		private GameObject ActionPop;
		/// <summary>
		/// True means the banner is on screen, so the next toggle plays the out tween.
		/// </summary>
		public static bool isShowActionBanner = true;
		
		public void ActionBannerViewBtnReg(bool isActionBannerHide)
		{
			var BT_ActionBanner = GameObject.Find("BTActionBannerShowHide");
			UIEventListener.Get(BT_ActionBanner).onPress += BtnRunAction;
			var BT_CSCenter = GameObject.Find("BT_CSCenter");
			UIEventListener.Get(BT_CSCenter).onPress += BtnRunAction;
			var ActionBannerGroup = ActionBannerAnchor.GetComponents<TweenPosition>();
			                      
			this.isActionBannerHide = isActionBannerHide;
			// Tweens with tweenGroup 0 become the out tween and group 1 the in tween; any other
			// group is ignored.
			ActionBannerGroup.ToList().ForEach ((TweenPosition fobj) => {
				if (fobj.tweenGroup == 0) {
					ActionBannerOut = fobj;
				}
				else if (fobj.tweenGroup == 1) {
					ActionBannerIn = fobj;
				}
		    });
			LoadActionBanner();
			
			// Snaps straight to the hidden position without animating when the banner was left
			// hidden.
			if (isShowActionBanner == false) {
				ActionBannerAnchor.transform.localPosition = ActionBannerOut.to;
			}
	   }
	
		private void ExitBanner(){
			LoadActionBanner();
		}
		private void BtnRunAction(GameObject go,bool isPress){
			// Acts only on press-down; the release event returns here.
			if (isPress == false) {
				return;	
			}
			if (go.name.Equals("BTActionBannerShowHide")){
				BTActionBannerShowHide();
			}
			else if (go.name.Equals("BT_CSCenter")) {
				PlugInManager.Instance.CallTypePage(YD_SDK_PageType.CS, null);
			}
			else if (go.name.Equals("ActionBanner")) {
				BTActionBannerConnectWebView();
			}
		}
		
		private  void LoadActionBanner()
	  	{
			var anchor = GameObject.Find("ScaleAnchor");
			string buttonString ="Action_BannerR";
			ActionPop = LoadAB.Instance.LoadMainLobbyBanner(buttonString,anchor);
			// The rename is needed because BtnRunAction dispatches on this exact name.
			ActionPop.name ="ActionBanner";
         
	       	UIEventListener.Get(ActionPop).onPress += BtnRunAction;
	   		var ActionWait = ActionPop.GetComponent<WaitTimeAndCallFunction>();
		 	if(null != ActionWait){
		    	ActionWait.enabled = true;
		    	// When the wait component exits, ExitBanner loads a fresh banner through this same
		    	// method.
		    	ActionWait.OnExit += ExitBanner;
		 	}
			// Forcing the flag to true makes the delayed toggle play the out tween, so the banner
			// shows for 1.3 seconds and then slides away.
			if (isActionBannerHide) {
				isShowActionBanner = true;
				Invoke("BTActionBannerShowHide",1.3f);
			}
	  }
		private void BTActionBannerConnectWebView() {
        	PlugInManager.Instance.SetWebView(WebViewType.MainLobby_ActionBanner, null);
    	}
		private void BTActionBannerShowHide(){
			if (isShowActionBanner == false) {
				ActionBannerIn.enabled=true;
				ActionBannerIn.Reset();
			}
			else{
				ActionBannerOut.enabled=true;
				ActionBannerOut.Reset();
			}
			// Flipped after the tween starts, so the flag names the state the banner is moving to.
			isShowActionBanner =!isShowActionBanner;
		}
		
}

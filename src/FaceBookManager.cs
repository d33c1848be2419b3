/*
 * Wraps the Facebook SDK for initialization, login, screenshot upload, feed stories and
 * app-request friend selection. Each public action checks whether the user is logged in. If not,
 * it calls SignIn with OnSignInCallBack and passes itself as the next function, so a successful
 * login re-runs the action, while failure or cancellation runs OnNextFunctionOther instead.
 * Extensions.SetConnecter(true) is set before login and upload requests, and it is set back to
 * false when their results arrive. isInit is static and records whether FB.Init has completed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FaceBookManager : MonoBehaviour {

	private static FaceBookManager _instance = null;
	/// <summary>
	/// Returns an existing FaceBookManager in the scene if there is one, or otherwise creates a new
	/// GameObject that carries one.
	/// </summary>
	public static FaceBookManager Instance{
		get{
			if(_instance == null){
				_instance = FindObjectOfType(typeof(FaceBookManager)) as FaceBookManager;
				
				if(_instance == null){
					_instance = new GameObject("FaceBookManager").AddComponent<FaceBookManager>();
				}
			}
			return _instance;}
	}

	const string RaidHunterPageLink = "https://fanpage.example/raidhunter"; 
	/// <summary>
	/// Set only inside the FB.Init completion callbacks, so calls made before init finishes still
	/// take the FB.Init path.
	/// </summary>
	public static bool isInit = false;

	public string FriendSelectorData = "{}";
	public string FriendSelectorExcludeIds = string.Empty;
	public string FriendSelectorMax = string.Empty;

	private string status = "Ready";
	private string lastResponse = string.Empty;
	private Texture2D lastResponseTexture;
	public string ApiQuery = string.Empty;
	/// <summary>
	/// Read only by CallFBFeed, and only when its useDefaultProperties flag is true.
	/// </summary>
	Dictionary<string, string[]> FeedProperties =	new Dictionary<string,string[]>();
	CollectionSheetData MyCollectedData = null;

	public delegate void OnCallBackEventHandler (LoginStatus result);
	/// <summary>
	/// SignIn assigns this with "=", so each sign-in replaces any earlier handler instead of adding
	/// to it.
	/// </summary>
	public event OnCallBackEventHandler OnCallBackDone;

	public delegate void OnCallBackNextFunction ();
	/// <summary>
	/// OnNextFunction runs after a successful login. OnNextFunctionOther runs after a failed or
	/// cancelled login and after a screenshot post.
	/// </summary>
	public event OnCallBackNextFunction OnNextFunction;
	public event OnCallBackNextFunction OnNextFunctionOther;


	/// <summary>
	/// Clears OnNextFunctionOther first. If init has already completed, the callback fires at once
	/// and the connecter flag is cleared; otherwise the callback fires when FB.Init finishes.
	/// </summary>
	public void Init(OnCallBackEventHandler loginCallBack){		
			
		DelNextProc();

			if(isInit){
				if(loginCallBack != null){
					loginCallBack(LoginStatus.INIT_SUCCESS);
				}
				Extensions.SetConnecter(false);
			}else{
				FB.Init(() => {
					isInit = true;
					if(loginCallBack != null)
						loginCallBack(LoginStatus.INIT_SUCCESS);
				});
			}
		
	}

	/// <summary>
	/// Works like Init, but on first initialization it also calls PublishInstall before the
	/// callback fires.
	/// </summary>
	public void InitWithPublishInstall(OnCallBackEventHandler loginCallBack){		

		DelNextProc();
		if(!isInit){
			FB.Init(() => {
				isInit = true;
				PublishInstall();
				if(loginCallBack != null){
					loginCallBack(LoginStatus.INIT_SUCCESS);
				}
			});
		}else{
			if(loginCallBack != null){
				loginCallBack(LoginStatus.INIT_SUCCESS);
			}
			Extensions.SetConnecter(false);
		}
	}

	/// <summary>
	/// loginCallBack must be non-null, because OnCallBackDone is invoked without a null check.
	/// nextFunction is stored only once the login result arrives.
	/// </summary>
	public void SignIn(OnCallBackEventHandler loginCallBack, OnCallBackNextFunction nextFunction){		
		Extensions.SetConnecter(true);
		
		OnCallBackDone = loginCallBack;

		FB.Login("email,publish_actions", result => {
			string loginResult = null;
			Extensions.SetConnecter(false);
			OnNextFunction = nextFunction;
			
			// An error is checked first. With no error but FB.IsLoggedIn false, the result is
			// treated as a cancellation.
			if (result.Error != null){
				// on login failure you will land here

				loginResult = "Error Response:\n" + result.Error;			

				OnCallBackDone(LoginStatus.SIGN_IN_FAIL);
			}

			else if (!FB.IsLoggedIn){
			loginResult = "Login cancelled by Player";
				OnCallBackDone(LoginStatus.SIGN_IN_CANCLE);
			}

			else{
				loginResult = "Login was successful!";
				OnCallBackDone(LoginStatus.SIGN_IN_SUCCESS);
			}
			if(DevSetting.isONDebug)
				Debug.Log("LoginCallback : " + loginResult);
		});
	}
	/// <summary>
	/// Waits one second and then for the end of the frame, because ReadPixels must run after
	/// rendering finishes. It captures the whole screen as RGB24, encodes it as PNG and uploads it
	/// as multipart form data to me/photos.
	/// </summary>
	IEnumerator TakeScreenshot(){
		yield return new WaitForSeconds(1f);
		yield return new WaitForEndOfFrame();
		int width = Screen.width;
		int height = Screen.height;
		
		Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		var screenshot = tex.EncodeToPNG();
		
		var wwwForm = new WWWForm();
		
		wwwForm.AddBinaryData("image", screenshot, "postingGameShot.png");
		Extensions.SetConnecter(true);
		FB.API ("me/photos", Facebook.HttpMethod.POST, ScreenShotPostDone, wwwForm);
	}
	public void PublishInstall(){
		FB.PublishInstall(delegate(FBResult result) {
			if (DevSetting.isONDebug)
				Debug.Log("publish response: " + result.Text);
		});
	}

	/// <summary>
	/// Clears the connecter flag set in TakeScreenshot. Success shows a popup and errors are only
	/// logged; in both cases OnNextFunctionOther runs once and is then cleared.
	/// </summary>
	void ScreenShotPostDone(FBResult result){
		Extensions.SetConnecter(false);
		if (result.Error == null) {
			if(DevSetting.isONDebug)
				Debug.Log("Success !! ScreenShot!! : " + result.Text);
			Extensions.SetPopToSetMessage("Posting Success!", MSG_POP_TYPE.info);
		}
		else {
			if(DevSetting.isONDebug){
				Debug.Log("result.Error! : " + result.Error.ToString());
			if(result.Text != null)
				Debug.Log("result.Text! : " + result.Text.ToString());
			}
		}

		if(OnNextFunctionOther != null)
			OnNextFunctionOther();
		OnNextFunctionOther = null;
	}

	public bool isSingIn(){
		if(DevSetting.isONDebug)
			Debug.Log("isSingIn: " + FB.IsLoggedIn);
		return FB.IsLoggedIn;
	}
	
	public void LogOut(){
		FB.Logout();
	}
	
	public string getUserId(){
		if(DevSetting.isONDebug)
			Debug.Log("faceBook User_id: " + FB.UserId);
		return  FB.UserId;
	}
	
	/// <summary>
	/// When not signed in, this passes itself as the next function, so after a successful login it
	/// runs again and reaches the request branch. The filter JSON includes both app users and
	/// non-users.
	/// </summary>
	public void CallFriendSelector(){
		if(isSingIn()){
			CallAppRequestAsFriendSelector( "[\"app_non_users\",\"app_users\"]" , "도움 요청!",  "도와줘 친구야! 도와주면 너도 무기가 선물함으로 간다고!");
		}else{
			SignIn(OnSignInCallBack, CallFriendSelector);
		}		
	}

	public void SetNextProc(OnCallBackNextFunction nextFunction){
		OnNextFunctionOther = nextFunction;
	}
	
	public void DelNextProc(){
		OnNextFunctionOther = null;
	}
	/// <summary>
	/// Routes the SignIn result. Success continues with OnNextFunction, and failure or cancellation
	/// falls back to OnNextFunctionOther.
	/// </summary>
	void OnSignInCallBack(LoginStatus state){
		if(DevSetting.isONDebug)
			Debug.Log(state);
		if(state == LoginStatus.SIGN_IN_SUCCESS){
			if(OnNextFunction != null)
				OnNextFunction();
		}else if(state == LoginStatus.SIGN_IN_FAIL){
			if(OnNextFunctionOther != null)
				OnNextFunctionOther();
		}else if(state == LoginStatus.SIGN_IN_CANCLE){
			if(OnNextFunctionOther != null)
				OnNextFunctionOther();
			
		}
	}
	
	public void PostingMainLobbyItem(){
		if(isSingIn()){
			StartCoroutine(TakeScreenshot());
		}else{
			SignIn(OnSignInCallBack, PostingMainLobbyItem);
		}		
	}

	public void PostingCollectedStory(CollectionSheetData data){
		DelNextProc();
		// Stored in a field because RePostingCollectedStory takes no arguments and may run later,
		// after login completes.
		MyCollectedData = data;
		if(isSingIn()){
			RePostingCollectedStory();
		}else{
				SignIn(OnSignInCallBack, RePostingCollectedStory);
		}		
	}

	void RePostingCollectedStory(){

		string temp = null;
		// Zero-pads ui_id to three digits for the icon file name. For example, 7 becomes "007", 42
		// becomes "042" and 123 stays "123".
		if(MyCollectedData.ui_id < 10){
			temp = string.Format("00{0}", MyCollectedData.ui_id);
		}else if(MyCollectedData.ui_id < 100){
			temp = string.Format("0{0}", MyCollectedData.ui_id);
		}else{
			temp = string.Format("{0}", MyCollectedData.ui_id);
		}
		string image = string.Format("http://download.rh.example/Collected_Icons/{0}.png", temp);
		string name = MyCollectedData.TitleName;
		string caption = string.Empty;
		string description = "[RaidHunter]\n" + MyCollectedData.Explain + " More Play Game";
		string link = RaidHunterPageLink;

		Facebook.FacebookDelegate onComplete = OnPostingCollectedStory; 

		// Positional FB.Feed call; the empty strings and null fill the parameters that are not
		// used here.
		FB.Feed(string.Empty, link, description, name, caption, image, string.Empty, string.Empty, string.Empty, string.Empty, null, onComplete);
	}

	/// <summary>
	/// Clears lastResponseTexture, then records the error or a success message. The texture is kept
	/// only when ApiQuery contains "/picture", and ApiQuery defaults to empty, so the text branch
	/// applies unless it is set.
	/// </summary>
	void OnPostingCollectedStory(FBResult result){
		this.lastResponseTexture = null;
		// Some platforms return the empty string instead of null.
		if(!string.IsNullOrEmpty(result.Error)){
			this.lastResponse = "Error Response:\n" + result.Error;
		}
		else if (!this.ApiQuery.Contains("/picture")) {
			this.lastResponse = "Success Response:\n" + result.Text;
		}
		else {		
			this.lastResponseTexture = result.Texture;
			this.lastResponse = "Success Response:\n";
		}

		if(DevSetting.isONDebug)
			Debug.Log("Call BAck : " + lastResponse);
	}
	void CallAppRequestAsFriendSelector(string _FriendSelectorFilters, string _Title, string _Message){

		// If FriendSelectorMax does not parse, the exception message goes into status and
		// maxRecipients stays null.
		int? friendSelectorMax = null;
		if(FriendSelectorMax!= string.Empty) {
			try {
				friendSelectorMax = (int?)(int.Parse(FriendSelectorMax));
			} catch (System.Exception e) {
				this.status = e.Message;
			}
		}
		
		string[] friendSelectorExcludeIds = null;
		// Splits the comma-separated ids. An empty field leaves excludeIds null.
		if(FriendSelectorExcludeIds != string.Empty)
			friendSelectorExcludeIds = FriendSelectorExcludeIds.Split(',');
		
		FB.AppRequest(
			message: _Message,
			filters: _FriendSelectorFilters,
			excludeIds: friendSelectorExcludeIds,
			maxRecipients: friendSelectorMax,
			data: FriendSelectorData,
			title: _Title,
			callback: Callback);
	}
	
	
	void Callback(FBResult result){
		// Some platforms return the empty string instead of null.
		this.lastResponseTexture = null;
		if(!string.IsNullOrEmpty(result.Error)) {
			this.lastResponse = "Error Response:\n" + result.Error;
		}
		else if (!this.ApiQuery.Contains("/picture")) {
			this.lastResponse = "Success Response:\n" + result.Text;
		}
		else {		
			this.lastResponseTexture = result.Texture;
			this.lastResponse = "Success Response:\n";
		}
		
		if(DevSetting.isONDebug)
			Debug.Log("Call BAck : " + lastResponse);
	}
	
	void CallFBFeed (string url){
		string toId = string.Empty;
		string link = string.Empty;
		string linkName = "RaidHunter_0";
		string linkCaption = "RaidHunter_1";
		string linkDescription = "RaHunter_2";
		string picture = url;
		string mediaSource = string.Empty;
		string actionName = string.Empty;
		string actionLink = string.Empty;
		string reference = string.Empty;
		// This flag is fixed to false, so properties stays null and FeedProperties is not sent.
		bool useDefaultProperties = false;
		Dictionary<string, string[]> properties = null;
		
		if(useDefaultProperties)  {
			// send in the custom properties
			properties = FeedProperties;
		}
		
		FB.Feed(
			toId: toId,
			link: link,
			linkName: linkName,
			linkCaption: linkCaption,
			linkDescription: linkDescription,
			picture: picture,
			mediaSource: mediaSource,
			actionName: actionName,
			actionLink: actionLink,
			reference: reference,
			properties: properties,
			callback: Callback);
	}
	
}

/*
 * Puts three sign-in back ends (the FB SDK, Play Game Services and Social.localUser for Game
 * Center) behind one lazily found or created singleton whose state is static. Callers run
 * LoginMoudle_Init, which records the chosen type in curLoginMoudleType and reports INIT_SUCCESS,
 * then LoginMoulde_SignIn, which stores the callback in OnCallBackDone and resolves it from the
 * back end's asynchronous result. Extensions.SetConnecter(true) is called when init or sign-in
 * starts, and the completion paths call SetConnecter(false). The user id is read from the active
 * back end and cached in LoginUserId until LogOut.
 */
using System;
using UnityEngine;

public class LoginMoudle : MonoBehaviour
{

    public delegate void OnCallBackEventHandler(LoginStatus result);

    /// <summary>
    /// Pending sign-in callback; set when a sign-in starts and set to null after a result is
    /// delivered, so each attempt reports at most once through it.
    /// </summary>
    public event OnCallBackEventHandler OnCallBackDone;

    /// <summary>
    /// Uses an existing LoginMoudle in the scene if FindObjectOfType finds one; otherwise it
    /// creates a GameObject carrying a new one. The result is cached in _instance.
    /// </summary>
    public static LoginMoudle Instance
    {
        get
        {

            if(_instance == null )
            {
                _instance = FindObjectOfType(typeof(LoginMoudle)) as LoginMoudle; 
                if (_instance == null)
                {
                    _instance = new GameObject("LoginMoudle").AddComponent<LoginMoudle>();
                }
                  
            }
            return _instance;
        }
    } 

    private static LoginMoudle _instance = null;

    /// <summary>
    /// Static, so it is shared by every caller; it picks the branch taken by sign-in, sign-in
    /// checks, logout and user-id lookup.
    /// </summary>
    private static LoginModuleType curLoginMoudleType;
 
    /// <summary>
    /// Once true, every later init call just reports INIT_SUCCESS, even for a different type,
    /// although the type is still updated first.
    /// </summary>
    private static bool isMoudleInit = false; 

    /// <summary>
    /// Once set to a non-null id, this is returned by getLoginModule_UserId until LogOut clears it.
    /// </summary>
    private static string LoginUserId;

    /// <summary>
    /// Maps the string to a type by comparing it with the enum names; an unmatched string leaves
    /// the previous type in place and forwards that type.
    /// </summary>
    public void LoginMoudle_Init ( OnCallBackEventHandler loginCallBack , String _lType ){
      
        if ( _lType.Equals(LoginModuleType.FACE_BOOK.ToString()) ){ 
            curLoginMoudleType = LoginModuleType.FACE_BOOK;
        }
        else if( _lType.Equals(LoginModuleType.GAME_CENTER.ToString()) ) {
            curLoginMoudleType = LoginModuleType.GAME_CENTER;
        }
        else if (_lType.Equals(LoginModuleType.GOOGLE_PLUS.ToString()) ){
            curLoginMoudleType = LoginModuleType.GOOGLE_PLUS; 
        }
 

        LoginMoudle_Init ( loginCallBack , curLoginMoudleType );
    }

    /// <summary>
    /// Runs init with GAME_CENTER, then sign-in, then forwards the sign-in status to loginCallBack.
    /// If isSingIn returns true for the type that was current before this call, nothing runs and
    /// loginCallBack is not invoked.
    /// </summary>
    public void LoginGameCenter ( OnCallBackEventHandler loginCallBack ){
        if( ! Instance.isSingIn () ){  
            LoginMoudle_Init ( delegate( LoginStatus initStatus ){
                if( initStatus == LoginStatus.INIT_SUCCESS  ){  
                    Instance.LoginMoulde_SignIn (  delegate( LoginStatus signState ){  
                        // Clears the stored callback while it is running; the sign-in handler sets
                        // it to null again afterwards.
                        Instance.LoginMoulde_Clear ( );
                        if( signState == LoginStatus.SIGN_IN_SUCCESS ){
                            if ( DevSetting.isONDebug ){
                                Debug.Log("LOGIN Success") ; 
                            }     
                        }else if( signState == LoginStatus.SIGN_IN_CANCLE ) {
                            if ( DevSetting.isONDebug ){
                                Debug.Log("LOGIN CANCEL") ;  
                            }     
                        }
                        else if( signState == LoginStatus.INIT_FAIL ){
                            if ( DevSetting.isONDebug ){
                                Debug.Log("LOGIN FAIL") ;  
                            }     
                        }else if( signState == LoginStatus.SIGN_IN_FAIL ){
                            if ( DevSetting.isONDebug ){
                                Debug.Log("LOGIN SIGN_IN_FAIL") ;  
                            }     
                        }

                        if ( loginCallBack != null ) {   
                            loginCallBack.Invoke(signState);  
                        }
                    }); 
                }else{
                     
                } 
            } , LoginModuleType.GAME_CENTER );
        }
        
    }
    /// <summary>
    /// Records the type and reports INIT_SUCCESS through loginCallBack. Only FB can wait, on
    /// FB.Init, when FaceBookManager.isInit is false. For a type outside the three handled here, no
    /// callback is made and SetConnecter(false) is not called.
    /// </summary>
    public void LoginMoudle_Init( OnCallBackEventHandler loginCallBack , LoginModuleType _lType ){

        Extensions.SetConnecter ( true ); 


        curLoginMoudleType = _lType; 

        // Short-circuits once any type has initialised and releases the connecter flag right away.
        if ( isMoudleInit == true ){  
            if ( loginCallBack != null ) {   
                loginCallBack.Invoke(LoginStatus.INIT_SUCCESS);  
            } 
            Extensions.SetConnecter ( false ); 
            return ; 
        }

        if ( _lType == LoginModuleType.FACE_BOOK ){  
         
            if( !FaceBookManager.isInit ){ 
                FB.Init (delegate () { 
                    isMoudleInit = true ; 
                    Extensions.SetConnecter ( false ); 
                    if ( loginCallBack != null ) {   
                        loginCallBack.Invoke(LoginStatus.INIT_SUCCESS);  
                    }  
                  
                    if ( DevSetting.isONDebug ){
                        Debug.Log("FB INIT SUCCESS") ; 
                    }    
                } ); 
            }else{ 
                isMoudleInit = true ; 
                Extensions.SetConnecter ( false ); 
                if ( loginCallBack != null ) {   
                    loginCallBack.Invoke(LoginStatus.INIT_SUCCESS);  
                }  
              
                if ( DevSetting.isONDebug ){
                    Debug.Log("FB INIT SUCCESS") ; 
                }    
            } 
        }else if ( _lType == LoginModuleType.GOOGLE_PLUS ){ 
            isMoudleInit = true ; 

            if ( DevSetting.isONDebug ){
                Debug.Log("GOOGLE_PLUS INIT SUCCESS") ; 
            }
            // Plugin debug logging follows DevSetting.isONDebug.
            PlayGameServices.enableDebugLog ( DevSetting.isONDebug ) ; 
            Extensions.SetConnecter ( false );

            if ( loginCallBack != null ) {   
                loginCallBack.Invoke(LoginStatus.INIT_SUCCESS);  
            }
              
        }else if ( _lType == LoginModuleType.GAME_CENTER ){ 
            
            isMoudleInit = true ;  
            Extensions.SetConnecter ( false );
            if ( loginCallBack != null ) {   
                loginCallBack.Invoke(LoginStatus.INIT_SUCCESS);  
            }
        }
    }

    public void LoginMoulde_Clear ( ){
        OnCallBackDone = null ; 
    }


    /// <summary>
    /// Stores the callback before checking it; with a null callback it only logs and returns,
    /// without contacting any back end.
    /// </summary>
    public void LoginMoulde_SignIn ( OnCallBackEventHandler loginCallBack ){ 

        Extensions.SetConnecter ( true ); 

        OnCallBackDone = loginCallBack; 
        
        if (loginCallBack == null ) {
            if ( DevSetting.isONDebug ){
                Debug.Log("LoginMoulde_SignIn : loginCallBack is null") ; 
            }
            return ; 
        }
        if ( curLoginMoudleType == LoginModuleType.FACE_BOOK ){ 
            // Requests "email,publish_actions". A non-null Error gives SIGN_IN_FAIL, no error
            // while still logged out gives SIGN_IN_CANCLE, and anything else gives
            // SIGN_IN_SUCCESS.
            FB.Login ("email,publish_actions", delegate(FBResult result){

                string logMsg = null ; 
                Extensions.SetConnecter ( false );
                if (result.Error != null) {
                    logMsg =  "Error Response:\n" + result.Error ; 

                    if ( OnCallBackDone != null ) { 
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_FAIL);  
                    }
                }
                else if (!FB.IsLoggedIn) {
                    logMsg = "Login cancelled by Player" ;
                    
                   if ( OnCallBackDone != null ) { 
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_CANCLE);  
                    }
                }
                else { 
                    logMsg = "FACE_BOOK Login was successful!" ; 

                    if ( OnCallBackDone != null ) { 
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_SUCCESS);  
                    }
                }

               if ( DevSetting.isONDebug ){
                    Debug.Log("LoginCallback : " + logMsg) ; 
                }
                OnCallBackDone = null;
                
            });
        }else if ( curLoginMoudleType == LoginModuleType.GOOGLE_PLUS ){ 
              
            if ( DevSetting.isONDebug ){
                Debug.Log("PlayGameServices.authenticate ");
            }
            // authenticate is started before the success and failure handlers are attached with
            // +=; on success, achievements are initialised and loaded before SIGN_IN_SUCCESS is
            // reported.
            PlayGameServices.authenticate();

            GPGManager.authenticationSucceededEvent += ( string param ) => {   
                LeadBoardWithAchievements.Instance.InitAchievement();
                LeadBoardWithAchievements.Instance.LoadAchievements();
                Extensions.SetConnecter ( false );
                if ( DevSetting.isONDebug ){
                    Debug.Log ( "Authenticate Sucess  : " + param ) ; 
                }
                if ( OnCallBackDone != null ) { 
                    OnCallBackDone.Invoke(LoginStatus.SIGN_IN_SUCCESS);  
                }
                OnCallBackDone = null;
            };


            GPGManager.authenticationFailedEvent += ( string param ) => {   
                Extensions.SetConnecter ( false );
                if ( DevSetting.isONDebug ){
                    Debug.Log ( "Authenticate Failed  : " + param ) ; 
                }
                if ( OnCallBackDone != null ) { 
                    OnCallBackDone.Invoke(LoginStatus.SIGN_IN_FAIL);  
                }
                OnCallBackDone = null;
            };

        }else if ( curLoginMoudleType == LoginModuleType.GAME_CENTER ){ 
          
            // If OnCallBackDone is already null when Game Center answers, the handler returns
            // before reporting anything and before calling SetConnecter(false). On success,
            // achievements load before SIGN_IN_SUCCESS is sent.
            Social.localUser.Authenticate ((bool sucess) => {  
                

                if ( OnCallBackDone == null ){
                    if ( DevSetting.isONDebug ){
                        Debug.Log ( "GAME_CENTER LoginMoulde_SignIn : OnCallBackDone is null  function well be retrun  " ) ; 
                    }
                    return ;
                } 
                if ( DevSetting.isONDebug ){
                    Debug.Log ( "GAME_CENTER LoginModuleType.GAME_CENTER sucess: " + sucess ) ; 
                }
               
                if ( sucess == true ){ 
                   
                    if ( OnCallBackDone != null ) {  
                        LeadBoardWithAchievements.Instance.InitAchievement();
                        LeadBoardWithAchievements.Instance.LoadAchievements();
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_SUCCESS);  
                    }
                    
                }else{
                    if ( OnCallBackDone != null ) { 
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_FAIL);  
                    }
                }
                OnCallBackDone = null;
                Extensions.SetConnecter ( false );
            });
        }
    }



    public LoginModuleType getLoginMoudleType(){
        return curLoginMoudleType;
    }

  
    
    /// <summary>
    /// The GAME_CENTER branch sets nothing, so that type, like any unhandled type, returns false.
    /// </summary>
    public bool isSingIn(){
        bool isSigin = false;
         
        if ( curLoginMoudleType == LoginModuleType.FACE_BOOK ){
            isSigin = FB.IsLoggedIn ;
        }else if ( curLoginMoudleType == LoginModuleType.GOOGLE_PLUS ){
            isSigin = PlayGameServices.isSignedIn() ;

            if ( DevSetting.isONDebug ){
                Debug.Log("GOOGLE_PLUS PlayGameServices.isSignedIn : " + isSigin ); 
            }
        }else if ( curLoginMoudleType == LoginModuleType.GAME_CENTER ){
          
        }
       
        return isSigin;
    }

    /// <summary>
    /// Clears the cached id for every type; only FB and Play Game Services have a sign-out call
    /// here.
    /// </summary>
    public void LogOut(){
         
        LoginUserId = null;
        if ( curLoginMoudleType == LoginModuleType.FACE_BOOK ){
            FB.Logout();
        }else if ( curLoginMoudleType == LoginModuleType.GOOGLE_PLUS ){
            PlayGameServices.signOut();
        }else if ( curLoginMoudleType == LoginModuleType.GAME_CENTER ){
        }
    }

    

    /// <summary>
    /// Returns null unless FB reports a logged-in user, whatever the current type.
    /// </summary>
    public string getLoginModuleFaceBookId(){
        string faceBookId = null;
        if ( FB.IsLoggedIn == true ){ 
                faceBookId = FB.UserId ; 
        }
        return faceBookId;
    }


    /// <summary>
    /// FB-only sign-in that ignores curLoginMoudleType. When FB is already logged in,
    /// SIGN_IN_SUCCESS is reported synchronously and no FB.Login call is made.
    /// </summary>
    public void LoginFaceBook ( OnCallBackEventHandler loginCallBack ) {
        
         
        Extensions.SetConnecter ( true );

        OnCallBackDone = loginCallBack;
        if ( FB.IsLoggedIn == false ) {  
            FB.Login ("email,publish_actions", delegate(FBResult result){

                string logMsg = null ; 
                Extensions.SetConnecter ( false );
                if (result.Error != null) {
                    logMsg =  "Error Response:\n" + result.Error ; 

                    if ( OnCallBackDone != null ) { 
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_FAIL);  
                    }
                }
                else if (!FB.IsLoggedIn) {
                    logMsg = "Login cancelled by Player" ;
                    
                   if ( OnCallBackDone != null ) { 
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_CANCLE);  
                    }
                }
                else { 
                    logMsg = "Login was successful!" ; 

                    if ( OnCallBackDone != null ) { 
                        OnCallBackDone.Invoke(LoginStatus.SIGN_IN_SUCCESS);  
                    }
                }

                if ( DevSetting.isONDebug ){
                    Debug.Log("LoginCallback : " + logMsg) ; 
                }
                OnCallBackDone = null;
                
            });
        }else{ 
         
            Extensions.SetConnecter ( false );
            if ( OnCallBackDone != null ) { 
                OnCallBackDone.Invoke(LoginStatus.SIGN_IN_SUCCESS);  
            }
            OnCallBackDone = null;
        }
    }

    public void LogoutFaceBook(){
        FB.Logout();
    }

    public bool isLoginFaceBook(){
        return FB.IsLoggedIn ;
    }

    /* Return LoginModuleUserId */
    public string getLoginModule_UserId (){

        // A cached id is returned whatever the current type is, so a type change without LogOut
        // still returns the earlier id.
        if ( LoginUserId != null )
        {
            if ( DevSetting.isONDebug ){
                Debug.Log("getLoginModule_UserId Saved Login ID USE : curLoginMoudleType " + curLoginMoudleType ); 
                Debug.Log("getLoginModule_UserId Saved Login ID USE LoginUserId : " + LoginUserId ); 
            }
             
            return LoginUserId;
        }

        string loginModuleUserId = null;
         
        if ( curLoginMoudleType == LoginModuleType.FACE_BOOK ){
            loginModuleUserId = FB.UserId ; 

        }else if ( curLoginMoudleType == LoginModuleType.GOOGLE_PLUS ){ 
            // The player info object is logged through Prime31.Utils before its playerId is used.
            GPGPlayerInfo playerInfo = PlayGameServices.getLocalPlayerInfo();     
            Prime31.Utils.logObject ( playerInfo ); 
            loginModuleUserId = playerInfo.playerId ;  

        }else if ( curLoginMoudleType == LoginModuleType.GAME_CENTER ){   
        }
        
        if ( DevSetting.isONDebug ){
            Debug.Log("curLoginMoudleType: " + curLoginMoudleType );  
            Debug.Log("getLoginModule_UserId: " + loginModuleUserId );
        }

        // The result is cached even when it is null, but because the check above tests for
        // non-null, a null result is looked up again on the next call.
        LoginUserId = loginModuleUserId;

        return loginModuleUserId;
    }



}

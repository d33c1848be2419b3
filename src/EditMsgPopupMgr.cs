/*
 * Drives a text-edit popup. SetInitInput fills the input with starting text, sets the title and
 * notice text for the box type, subscribes the caller's confirm and cancel handlers, and routes
 * the Android back key to cancel. Confirm filters the typed text and hands it to OnConfirm, and
 * cancel clears the back key and destroys the popup.
 */
using UnityEngine;

public class EditMsgPopupMgr : MonoBehaviour {
	
	public delegate void EventHandler( string str );
	public event EventHandler OnConfirm;
	
	public delegate void EventHandlerCancle();
	public event EventHandlerCancle OnCanCel;
	
	private string EditText;
	private string BasicEditText;

	private EditBoxType editboxtype;
	
	public void SetInitInput(string baseText, EditBoxType _editboxtype, EventHandler _onconfirm, EventHandlerCancle _oncancle){
		
		GameObject.Find("Input_EditMsg").GetComponent<UIInput>().label.text = baseText;
			
		this.BasicEditText = baseText;
		this.editboxtype = _editboxtype;
		
		if( this.editboxtype == EditBoxType.Profile_box ){
			GameObject.Find("Text_Limit_Notice").GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_GREETINGS);
			GameObject.Find("Title").GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_EDIT_GREETINGS);
		}else if(this.editboxtype == EditBoxType.Like_box) {
			GameObject.Find("Text_Limit_Notice").GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_FIGHTING_MSG);
			GameObject.Find("Title").GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_EDIT_FIGHTING_MSG);
		}else if(this.editboxtype == EditBoxType.ScreenShotMessage) {
			GameObject.Find("Text_Limit_Notice").GetComponent<UILabel>().text = string.Empty;
			GameObject.Find("Title").GetComponent<UILabel>().text = "FaceBook Message";
		}

		// Handlers are added with +=, so calling SetInitInput again on the same popup adds a
		// second set that will also run.
		OnConfirm += _onconfirm;
		OnCanCel += _oncancle;
		
		AppExitForAndroid.SetOnBackLikeMsg( this.msgEditCancel );
		
	}
	
	void msgEditConfirm(){
		
		// With no confirm handler subscribed nothing is read; this method does not close the
		// popup.
		if( OnConfirm != null ){
			EditText = GameObject.Find("Input_EditMsg").GetComponent<UIInput>().label.text;
 			EditText = Extensions.BadWordFilter(EditText);
			OnConfirm(EditText);
		}
		
	}
	
	void msgEditCancel(){
		
		AppExitForAndroid.ClearOnBackLikeMsg();
		// Destroy takes effect at the end of the frame, so OnCanCel still runs afterwards.
		Destroy(this.gameObject);
		
		if( OnCanCel != null ){
			OnCanCel();
		}
		
	}
	
}

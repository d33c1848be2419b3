using UnityEngine;

/// <summary>
/// Counts a label from its current number to EndNumber over about 0.5 seconds, scaled by
/// AniSpeedRate, once SetRun is called.
/// </summary>
public class NumberCountingAni : MonoBehaviour {
	public UILabel TargetLabel;

	// 숫자 카운팅 애니메이션을 진행 할 숫자 범위
	public int StartNumber;
	public int EndNumber;

	// 숫자가 변경하기 전 대기 시간
	public float delay;

	// 숫자 ,찍을것인지?
	public bool isUseCommaNumber;

	// 숫자가 커지는 지 아닌지?
	public NumAniState AniState;

	// 애니메이션 속도 배율, 1보다 적을수록 빠르게 커진다.
	public float AniSpeedRate = 1f; 

	// Number 변경 이벤트 처리를 받을 object
	public GameObject eventReceiver;
	// 애니메이션 끝나면 실행시킬 함수명
	public string callWhenFinished;

	private float SumNumber;

	// 보여주기용 실수 값
	private float FloatShowNum;

	// number 커질지 아닌지
	private bool isLarge;

	// 첫 실행 시간
	private float FirstStartTime;

	void Start () {
	}

	//한 번만 실행
	public void SetRun() {
		// Update only runs while FirstStartTime is above 0, so nothing animates before SetRun.
		FirstStartTime = Time.time;
		InitRun();
	}

	// 스트링 수자를 숫자 값으로 바꿔주는 함수
	int SetReplaceTextConvertInt(string target) {
		if ( target == null )
			return 0;

		// Both ',' and '.' are removed, so "1.5" reads as 15; the label must hold a whole number.
		string test = target.Replace(",", "");
		test = test.Replace(".", "");
		return System.Convert.ToInt32(test);
	}

	// 초기 값 세팅
	void InitRun () {
		if (TargetLabel.text == null ) {
			Debug.LogWarning("Null TargetLabel.text, So change [0] value : "+ gameObject.name);
			TargetLabel.text = "0";
		}

		if (isUseCommaNumber) {
			// *실제로 보이는 숫자로 실행 (검은색 숫자는 무시)
			StartNumber = SetReplaceTextConvertInt( TargetLabel.text);
			// 타겟 실행하기전 시작 숫자로 바꿔놓는다.
			TargetLabel.text = System.String.Format("{0:#,##0}", StartNumber );
			
			// 타겟 실행하기전 시작 숫자로 바꿔놓는다.
			TargetLabel.text = System.String.Format("{0:#,##0}", StartNumber );
			
		}else{
			StartNumber = SetReplaceTextConvertInt( TargetLabel.text);
			TargetLabel.text = System.String.Format("{0:0}", StartNumber );
		}

		FloatShowNum = StartNumber;
		// A zero difference leaves isLarge false and the value clamped at once, so the finish
		// message is sent on the first frame.
		SumNumber = EndNumber - StartNumber;
		
		isLarge = false;
		// 숫자가 커지는 값이라면?! isLarge true
		if (SumNumber > 0 ) {
			isLarge = true;
		}

	}

	void onChangeText() {

		// Text 변경
		if (isUseCommaNumber ) {
			TargetLabel.text = System.String.Format("{0:#,##0}", (int) FloatShowNum );
		}else{
			TargetLabel.text = System.String.Format("{0:0}", (int) FloatShowNum );
		}
		
		//최종적으로 변경한 숫자가 실제 숫자랑 같다면 종료~
		if ( EndNumber == (int) FloatShowNum) {
			AniState = NumAniState.Finsh;
			
			// 이벤트 메소드 등록 되어 있으면 이벤트 메소드 실행하고!
			if (eventReceiver != null && callWhenFinished != null) {
				eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver );
			}
		}
	}

	
	// Update is called once per frame
	void Update () {
		// 딜레이 시간 지난 후 ( 최초 실행 후 ) *최초 실행해야 된다.
		if (FirstStartTime > 0 && Time.time >= FirstStartTime + delay) {
			
			//현재 상태 커지는 상태가 아니라면 함수 종료
			if ( AniState != NumAniState.Playing) {
				return;
			}
			
			// 숫자가 카운팅 되는 애니메이션 부분 해당 모든 값들은 실수여야 된다!
			if ( isLarge) {
				// The rate is difference / 0.5 per second, so going 0 to 1000 takes about 0.5 s at
				// rate 1, or 0.25 s at rate 0.5.
				FloatShowNum = FloatShowNum + ( ( SumNumber/ ( 0.5f ) ) * Time.deltaTime * AniSpeedRate );
				if ( FloatShowNum >= (float) EndNumber ) 
					FloatShowNum = EndNumber;
			}else{
				FloatShowNum = FloatShowNum + (  ( SumNumber / ( 0.5f ) * Time.deltaTime * AniSpeedRate  ) );
				if ( FloatShowNum <= (float) EndNumber ) 
					FloatShowNum = EndNumber;
			}

			onChangeText();
		}
	}
}

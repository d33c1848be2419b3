/// <summary>
/// The command of a tutorial script row, the number in its command column. The tutorial commands
/// take 1 to 8; the screen effects keep the numbers ScenarioEffect gives them (13 to 20), so a
/// row means the same effect in both scripts.
/// </summary>
public enum CommandList
{
	Text_View = 1,			// 텍스트 출력
	Set_Item_Charge = 2,	// 스테미나, 소울 충전
	Set_Load_Tuto = 3,		// 다음 튜토리얼 로드
	Set_Mission = 4,		// 미션 팝업
	Set_Point = 5,			// 터치 위치 표시
	Set_Reward = 6,			// 보상
	Set_Tuto_Fin = 7,		// 튜토리얼 종료
	Script_Stop = 8,		// 스크립트 정지

	Fade_In = 13,
	Fade_Out = 14,
	Red_Flash = 15,
	White_Flash = 16,
	Black_Flash = 17,
	Sound_Play = 18,
	Sound_Stop = 19,
	Fade_Out_In = 20,
}

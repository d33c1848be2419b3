/// <summary>
/// Scenario effect codes: Empty is 0, while every other effect runs from 10 through 21.
/// </summary>
public enum ScenarioEffect
{
	Empty = 0,
	Shake_Low = 10,
	Shake_Mid = 11,
	Shake_High = 12,
	Fade_In = 13,
	Fade_Out = 14,
	Red_Flash = 15,
	White_Flash = 16,
	Black_Flash = 17,
	Sound_Play = 18,
	Sound_Stop = 19,
	Fade_Out_In = 20,
	Fade_In_Out = 21,
}

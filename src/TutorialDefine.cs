/// <summary>
/// Tutorial step codes are spaced by ten from 9000 to 9090; None is 0.
/// </summary>
public enum TutorialDefine
{
	None = 0,
	Step_1 = 9000,
	Step_2 = 9010,
	explore_get_exp = 9020,
	explore_charge_stmina = 9030,
	explore_get_wep = 9040,
	first_level_up = 9050,
	first_stmina_less = 9060,
	first_soul_less = 9070,
	explore_charge_soul = 9080,
	auto_explore_run = 9090,
}

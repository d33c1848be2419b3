/// <summary>
/// What a tutorial step waits for or does, read from the step's click action text (the same
/// words, e.g. "wep_sel"); Empty goes straight on to the next step.
/// </summary>
public enum ActionList
{
	Empty = 0,
	scene_move = 1,
	wep_sel = 2,
	slot_equip = 3,
	move_wep = 4,
	move_slot = 5,
	confirm_inv = 6,
	auto_explore_run = 7,
	slot_unequip = 8,
	set_reward = 9,
	show_pop = 10,
	save_step = 11,
	set_refill = 12,
	explore_run = 13,
}

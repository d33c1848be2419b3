/// <summary>
/// Names of the sounds the game plays through AudioController (each is the audio id).
/// </summary>
public static class SoundNameExtern
{
    /// <summary>
    /// Each value is the audio id itself and must match the id AudioController knows exactly, case
    /// included; a constant can be renamed freely, but changing its string points it at a different
    /// sound.
    /// </summary>
    public const string ActionBannerSound = "ActionBannerSound";
    public const string BattleBG_Loop = "BattleBG_Loop";
    /// <summary>
    /// The string must keep the spelling CraftFinsh, since that is the id it has to match.
    /// </summary>
    public const string CraftFinsh = "CraftFinsh";
    public const string MainLobbyBG = "MainLobbyBG";
    public const string SpecialBattleBGLoop = "SpecialBattleBGLoop";
    public const string attack_gunimpact = "attack_gunimpact";
    public const string attack_monimpact = "attack_monimpact";
    public const string attack_swordimpact = "attack_swordimpact";
    public const string battle_attack = "battle_attack";
    public const string chapter = "chapter";
    /// <summary>
    /// StminaSoulPop passes click_equip and click_clear to YesNoMsgPop.SetMsgPop as the sounds for
    /// the two buttons of its potion question popup.
    /// </summary>
    public const string click_clear = "click_clear";
    public const string click_equip = "click_equip";
    public const string click_equip2 = "click_equip2";
    public const string click_equip3 = "click_equip3";
    public const string click_equip4 = "click_equip4";
    public const string combo = "combo";
    public const string get_item_a = "get_item_a";
    public const string get_item_b = "get_item_b";
    public const string get_item_c = "get_item_c";
    public const string go_slide = "go_slide";
    public const string mask_appear = "mask_appear";
    public const string monster_appear = "monster_appear";
    public const string monster_appear2 = "monster_appear2";
    public const string monster_appear3 = "monster_appear3";
    public const string monster_finish = "monster_finish";
    public const string signal_lose = "signal_lose";
    public const string signal_return = "signal_return";
    public const string signal_win = "signal_win";
    public const string skill = "skill";
    public const string skill2 = "skill2";
    public const string trans_long = "trans_long";
    public const string trans_short = "trans_short";
    public const string weapon_making2 = "weapon_making2";
    public const string weapon_making3 = "weapon_making3";
    /// <summary>
    /// This is its own id, separate from weapon_making3, so the two can be played independently.
    /// </summary>
    public const string weapon_making3Loop = "weapon_making3Loop";
    public const string weapon_result = "weapon_result";
}

/// <summary>
/// Six direction states numbered 0 to 5, covering 3D and 2D playback, the eye flash and the weapon
/// check.
/// </summary>
public enum WarDirectState
{
	Act3DNormal_Play = 0,
	Act3DSkill_Play = 1,
	Act2DNormal_Play = 2,
	Act2DSkill_Play = 3,
	ActEyeFlash_Play = 4,
	ActCheckBnouseWeapon = 5,
}

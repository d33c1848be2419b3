/*
 * Plain data holder describing one weapon slot and its equipped weapon.
 */
using UnityEngine;

public class TestWepSlot  {
	public int slot;
	public int wep_idx;
	public bool isLegendry;
	public int wep_level;
	public float multipleRate;// 슬롯버프 곱치는 배율
	
	public int limitCount;
	
	public Weapon WeaponBasicInfo;
}

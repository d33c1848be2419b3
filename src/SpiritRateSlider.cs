/*
 * Plain data holder tying a slot and spirit type to a rate value and slider.
 */
using UnityEngine;

public class SpiritRateSlider  {
	public int slot;
	public SpiritType type;
	public float SpiritValue;
	public UISlider rateSlider;
}

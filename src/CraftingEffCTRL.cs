using UnityEngine;

/// <summary>
/// The crafting effect. Each grade has its own finish effect, the child named after the grade
/// (Normal, SuperRare, SupreRarePlus); postUPAction shows the chosen grade's effect and plays it.
/// </summary>
public class CraftingEffCTRL : MonoBehaviour
{
	public CraftGrade craftgrade = CraftGrade.Normal;

	public void postUPAction()
	{
		Transform effect = transform.Search(craftgrade.ToString());
		if (effect == null)
			return;
		effect.gameObject.SetActive(true);
		if (effect.animation != null)
			effect.animation.Play();
	}
}

/*
 * One cell of a dynamically built grid, holding an inventory sequence number and a "new" badge.
 */
using UnityEngine;

//동적으로 생성 될 그리드 
public class GridItem : MonoBehaviour {
    public int inven_seq;
    public GameObject Selected;

    private GameObject NewMark;

    public void SetCardGridElement()
    {

    }

    public void ReSet(int idx)
    {
        inven_seq = idx;
    }

    public void SetNewMark(WeaponCard card)
    {
        if (card.isNew)
        {
            // A badge is only spawned for new cards; otherwise NewMark stays null and
            // HideActiveNewMark does nothing.
            NewMark = Extensions.AddChildToParentTypeNGUIAllTransformCopy("Prefabs/WepPrefabs/NewSprite", this.gameObject);
        }
    }

    public void HideActiveNewMark(bool isActive)
    {
        if (NewMark != null)
        {
            NewMark.SetActive(isActive);
        }
    }
}

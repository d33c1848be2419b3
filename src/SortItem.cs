/*
 * Stores the sort order index that the sort popup reads as a WeaponSortSeq when this entry is
 * clicked.
 */
using UnityEngine;

public class SortItem : MonoBehaviour
{
    public int seq;
}

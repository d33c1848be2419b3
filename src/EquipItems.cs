/*
 * On start, looks up each listed item ID in the item database, builds a game item with random
 * quality and level, and equips it, adding an equipment component if none exists; afterwards the
 * script removes itself.
 */
using UnityEngine;

/// <summary>
/// This example script will attach correct skin and sword to this game object upon its "Start".
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour {
    public int[] itemIDs;

    void Start () {
        if (itemIDs != null && itemIDs.Length > 0) {
            InvEquipment equip = GetComponent<InvEquipment>();
			
			if(equip == null)
			{
				equip = gameObject.AddComponent<InvEquipment>();
			}

            // Unity's integer Random.Range excludes its upper bound, so quality values run from 0
            // to 11.
            int maxQualityNum = 12;
            for(int i = 0, imax = itemIDs.Length; i < imax; ++i) {
                int itemID = itemIDs[i];
                InvBaseItem baseItem = InvDatabase.FindByID(itemID);				
                if (baseItem != null) {
                    InvGameItem item = new InvGameItem(itemID, baseItem);
                    item.quality = (InvGameItem.Quality) Random.Range(0, maxQualityNum);
                    item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
                    equip.Equip(item);
                }
                else if (DevSetting.isONDebug) {
                    Debug.LogWarning("Can't resolve the item ID of " + itemID);
                }
            }
        }

        // This runs even when the ID list is null or empty, so the component is removed after its
        // single Start.
        Destroy(this);
    }
}

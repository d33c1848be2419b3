using UnityEngine;

/// <summary>
/// Kept on a combo's pre-battle item so the battle can apply the combo's hit damage to the
/// monster when that item is shown.
/// </summary>
public class ComboInfoStorage : MonoBehaviour
{
    public int ComboHitDemage;
}

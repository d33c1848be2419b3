using System.Collections.Generic;

/// <summary>
/// Matches weapon cards by their server key (wepKey), so a copied card equals the card it was
/// copied from.
/// </summary>
public class CompareWeaponCard : IEqualityComparer<WeaponCard>
{
    public bool Equals(WeaponCard x, WeaponCard y)
    {
        return x.wepKey == y.wepKey;
    }

    public int GetHashCode(WeaponCard obj)
    {
        return obj.wepKey.GetHashCode();
    }
}

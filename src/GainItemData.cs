/// <summary>
/// A weapon that can be found in an explore area.
/// </summary>
public class GainItemData
{
    public Weapon wep;
}

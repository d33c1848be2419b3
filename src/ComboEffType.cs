/// <summary>
/// The effect a combo has, as the combo skill sheet's number gives it. Only the sheet reader
/// stores it and nothing compares it yet, so no effect is named.
/// </summary>
public enum ComboEffType
{
}

/// <summary>
/// Three character sale categories with the non-consecutive codes 100, 900 and 1000.
/// </summary>
public enum SellType
{
	free_char = 100,
	paid_char = 900,
	event_char = 1000,
}

/// <summary>
/// How an upgrade ended for the result card: a normal upgrade, or a legendary awakening.
/// </summary>
public enum CardUpgradeState
{
	Normal = 0,
	Legend_Arousal = 1,
}

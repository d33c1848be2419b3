/// <summary>
/// Three test scenario kinds numbered 0 to 2: prologue, explore and collection.
/// </summary>
public enum TestScenarioType
{
	Prologue = 0,
	Explore = 1,
	Collection = 2,
}

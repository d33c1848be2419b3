/// <summary>
/// A collection page's reward: none, waiting to be taken, or taken.
/// </summary>
public enum CollectRewardState
{
	NONE = 0,
	EXIST_REWARD = 1,
	REWARDED = 2,
}

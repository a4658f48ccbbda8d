/*
 * Daily reward kinds, reward periods valued 7 and 28, and table grid layout types.
 */
namespace Pet
{
	public enum DailyRewardType
	{
		Money,
		Crystals,
		GameItem,
		Custom,
	}

	public enum DailyRewardsPeriod
	{
		Week = 7,
		Month = 28,
	}

	public enum TableGridType
	{
		OneRow = 0,
		Custom = -1,
	}
}

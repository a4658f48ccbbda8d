namespace PromoCodes
{
	/// <summary>
	/// Reward kinds a promo code can grant. Add new entries at the end.
	/// </summary>
	public enum PromoRewardItemType
	{
		Money,
		Custom,
	}
}

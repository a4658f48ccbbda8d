/*
 * Holds serializable promo code data: the word, a used flag, an optional expiry date and the
 * rewards to grant. Each reward item pays itself out through GetReward.
 */
namespace PromoCodes
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	[Serializable]
	public class PromoCode
	{
		public string promoWord;
		public bool used;
		public bool useExpireDate;
		/// <summary>
		/// Month, year and day in x, y and z.
		/// </summary>
		public Vector3 expireDate;
		public List<PromoRewardItem> rewardItems = new List<PromoRewardItem>();
	}

	[Serializable]
	public class PromoRewardItem
	{
		public PromoRewardItemType type;
		public int amount;
		public LockItem lockItem;

		public void GetReward()
		{
			// Types other than Money and Custom grant nothing here.
			if (type == PromoRewardItemType.Money)
			{
				RewardedVideoController.Instance.AddCurrency(amount);
			}
			else if (type == PromoRewardItemType.Custom)
			{
				lockItem.Unlock();
			}
		}
	}
}

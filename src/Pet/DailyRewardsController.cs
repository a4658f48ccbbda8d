/*
 * Gives one reward per calendar day, moving through the rewards list in order and starting over
 * after the last day of the period. Two PlayerPrefs keys hold the state: the index of the next day
 * and the date of the last take. OpenRewardsWindow shows and refreshes the window. TakeReward,
 * gated by the stored date, pays the currency, moves the day on, stores today's date and refreshes
 * the window again.
 */
namespace Pet
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using UnityEngine;

	[Serializable]
	public class DailyReward
	{
		public DailyRewardType type;
		public int amount;
	}

	/// <summary>
	/// One reward a calendar day, going through the days of the period and starting over.
	/// </summary>
	public class DailyRewardsController : MonoBehaviour
	{
		public static DailyRewardsController Instance;

		/// <summary>
		/// The period's int value is used as the number of days in the cycle, so rewards needs at
		/// least that many entries, and a value of 0 would divide by zero.
		/// </summary>
		public DailyRewardsPeriod period = DailyRewardsPeriod.Week;
		/// <summary>
		/// One entry for each day of the period.
		/// </summary>
		public List<DailyReward> rewards = new List<DailyReward>();

		[Header("UI")]
		public GameObject rewardsWindow;
		public UILabel dayLabel;
		public UILabel rewardLabel;
		public UIButton takeButton;
		public AudioClip getRewardSound;

		private string dayPrefKey = "DailyRewardDay";
		private string datePrefKey = "DailyRewardDate";

		void Awake()
		{
			Instance = this;
		}

		int CurrentDay()
		{
			// A stored day past the period wraps around: with a period value of 7, a stored 9
			// gives day 2.
			return PlayerPrefs.GetInt(dayPrefKey, 0) % (int)period;
		}

		string Today()
		{
			// The date is local but written in a fixed invariant format, so the stored string
			// compares the same under any device culture.
			return DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		bool CanTakeReward()
		{
			// Only inequality is checked, not order. Any other date, earlier or later, allows a
			// take, and a first run with no stored date can always take.
			return PlayerPrefs.GetString(datePrefKey, string.Empty) != Today();
		}

		public void OpenRewardsWindow()
		{
			rewardsWindow.SetActive(true);
			UpdateRewardsWindow();
		}

		void UpdateRewardsWindow()
		{
			DailyReward reward = rewards[CurrentDay()];
			// The day is shown counting from 1, so stored day 0 of a period with value 7 reads
			// 1/7.
			dayLabel.text = (CurrentDay() + 1) + "/" + (int)period;
			rewardLabel.text = "+" + reward.amount;
			takeButton.isEnabled = CanTakeReward();
		}

		/// <summary>
		/// For the window's button.
		/// </summary>
		public void TakeReward()
		{
			// A repeated call on a day already taken does nothing, whatever state the button is
			// in.
			if (!CanTakeReward())
			{
				return;
			}
			DailyReward reward = rewards[CurrentDay()];
			RewardManager.Instance.AddCurrency(reward.type, reward.amount);
			if (AchieveManager.Instance != null)
			{
				AchieveManager.Instance.AddLevel(AchieveManager.TypeAchive.DailyBonus, 1);
			}
			// The day moves on only when a reward is taken, so a missed calendar day skips no
			// entry.
			PlayerPrefs.SetInt(dayPrefKey, (CurrentDay() + 1) % (int)period);
			PlayerPrefs.SetString(datePrefKey, Today());
			SoundPlayer.Instance.PlaySound(getRewardSound);
			UpdateRewardsWindow();
		}
	}
}

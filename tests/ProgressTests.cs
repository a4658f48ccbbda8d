/*
 * Tests progress systems against the harness's starting scene: tiered achievements, ball purchases
 * and generated shop prices, ball selection gated by level or achievement, and the offline cash
 * piggy bank. Each test acts through Click, Call by method name, or direct manager calls, then
 * reads UILabel text, PlayerPrefs keys and RewardedVideoController.currency. The expected amounts
 * all start from a balance of 5000, for example 5000 + 100 = 5100 and 5000 − 3000 = 2000.
 */
using System;
using System.IO;
using System.Linq;
using Pet;
using UnityEngine;
using Xunit;
using Ach = AchieveManager.TypeAchive;

public class ProgressAchievementTests : GameTest
{
	const string Floor = "UI/AchievementsWindow/DestroyFloor/", All = "UI/AchievementsWindow/AllAchieves/Label";

	static RewardedVideoController Rvc { get { return RewardedVideoController.Instance; } }

	static string Text(string path) { return Find<UILabel>(path).text; }

	/// <summary>
	/// Raises the achievement straight to its last threshold, then claims once per tier, because
	/// each GetReward pays only the current tier. For DestroyFloor, tiers 1, 5 and 20 pay 100 + 250
	/// + 500 = 850.
	/// </summary>
	static void Complete(Achieve a)
	{
		a.AddLevel(a.levels[a.levels.Length - 1]);
		for (int i = 0; i < a.levels.Length; i++) a.GetReward();
	}

	[Fact]
	public void ReachedTierIsPaidOnceAndTheNextTierFollows()
	{
		// The Get button stays hidden until a tier is reached. Dot1 lights only once that tier has
		// been paid.
		Assert.False(Find(Floor + "Get/Button").activeSelf);
		AchieveManager.Instance.AddLevel(Ach.DestroyFloor, 1);
		Assert.True(Find(Floor + "Get/Button").activeSelf);
		Assert.Equal("Floors destroyed: 1/1", Text(Floor + "Label"));
		Assert.Equal("100", Text(Floor + "Reward"));
		Assert.False(Find(Floor + "Dot1").activeSelf);

		// Claiming pays 100, hides the button and moves to the next tier: a target of 5, a reward
		// of 250 and a bar at 1/5 = 0.2. The number of paid tiers is saved under
		// achieve_reward_DestroyFloor.
		Click(Floor + "Get/Button");
		Assert.Equal(5100, Rvc.currency);
		Assert.False(Find(Floor + "Get/Button").activeSelf);
		Assert.Equal("Floors destroyed: 1/5", Text(Floor + "Label"));
		Assert.Equal("250", Text(Floor + "Reward"));
		Assert.Equal(0.2f, Find<UI2DSprite>(Floor + "Status/Fill").fillAmount, 3);
		Assert.True(Find(Floor + "Dot1").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("achieve_reward_DestroyFloor"));
		// The 100 coins earned also count toward CollectMoney.
		Assert.Equal("Money collected: 100/1000", Text("UI/AchievementsWindow/CollectMoney/Label"));
	}

	[Fact]
	public void CompletedAchievementsAreCountedAndTheLastCountsItself()
	{
		var m = AchieveManager.Instance;
		Complete(m.GetAchieveWithType(Ach.DestroyFloor));
		Assert.Equal(5850, Rvc.currency);
		// When every tier is paid, Get and Status are hidden, the reward text is empty and Dot3 is
		// lit.
		Assert.False(Find(Floor + "Get").activeSelf);
		Assert.False(Find(Floor + "Status").activeSelf);
		Assert.Equal("Floors destroyed: 20/20", Text(Floor + "Label"));
		Assert.Equal("", Text(Floor + "Reward"));
		Assert.True(Find(Floor + "Dot3").activeSelf);
		// AllAchieves counts completed achievements against its own target of 3, and the count
		// keeps rising past that target.
		Assert.Equal("All achievements: 1/3", Text(All));

		foreach (var a in m.achieves.Take(8).Where(a => !a.IsAchieveReceived())) Complete(a);
		Assert.Equal("All achievements: 8/3", Text(All));
		// Completing achieves[8] raises the count by two, because AllAchieves, once complete,
		// counts itself as well.
		Complete(m.achieves[8]);
		Assert.Equal("All achievements: 10/3", Text(All));
	}

	[Fact]
	public void TimeInGameShowsHoursMinutesSeconds()
	{
		// 3725 s is 1 h 2 min 5 s, shown as h:mm:ss against a first target of 60 s.
		AchieveManager.Instance.AddLevel(Ach.TimeInGame, 3725f);
		Assert.Equal("Time in game: 1:02:05/0:01:00", Text("UI/AchievementsWindow/TimeInGame/Label"));
	}

	[Fact]
	public void MissingTypeIsOnlyLogged()
	{
		var m = AchieveManager.Instance;
		// With DestroyFloor and AllAchieves removed, the four calls log exactly three not-found
		// errors and write no level key.
		m.achieves = m.achieves.Where(a => a.type != Ach.DestroyFloor && a.type != Ach.AllAchieves).ToArray();
		string log = Output(() =>
		{
			m.AddLevel(Ach.DestroyFloor, 1);
			m.AddLevel(Ach.DestroyFloor, 1f);
			m.SetLevel(Ach.DestroyFloor, 1);
			m.UpdateLastAchievement();
		});
		Assert.Equal(3, log.Split("Error: Achieve With This Type Not Found").Length - 1);
		Assert.False(PlayerPrefs.HasKey("achieve_level_DestroyFloor"));
	}
}

public class ProgressShopTests : GameTest
{
	static RewardedVideoController Rvc { get { return RewardedVideoController.Instance; } }

	/// <summary>
	/// A purchase needs both steps: opening the lock dialog for Ball3 and confirming it.
	/// </summary>
	static void BuyBall3()
	{
		Call("UI/Shop/Ball3", "ShowLockDialog");
		Call("Managers/RewardedVideo", "ShopLockDialogYes");
	}

	[Fact]
	public void BuyingABallUnlocksItAndRaisesTheVideoReward()
	{
		Find("UI/Shop").SetActive(true);
		Assert.Equal(3, Find<LockItem>("UI/Shop/Ball2").itemIndex);
		Assert.Equal(4, Find<LockItem>("UI/Shop/Ball3").itemIndex);
		// Level 2 of a short category, multiplier 1.25: 500 * 1 + 1000 * 2 * 1.25.
		Assert.Equal("3000", Find<UILabel>("UI/Shop/Ball3/Lock/Price/Label").text);
		Assert.True(Find("UI/Shop/Ball3/Lock").activeSelf);

		Call("UI/Shop/Ball3", "ShowLockDialog");
		Assert.Equal("-3000", Find<UILabel>("UI/ShopLockDialog/BuyPrice").text);
		// Paying 3000 leaves 2000, saves lockitem_4 under the item's index, hides the lock and the
		// dialog, and sets the video reward to 2050.
		Call("Managers/RewardedVideo", "ShopLockDialogYes");
		Assert.Equal(2000, Rvc.currency);
		Assert.Equal(1, PlayerPrefs.GetInt("lockitem_4"));
		Assert.False(Find("UI/Shop/Ball3/Lock").activeSelf);
		Assert.False(Find("UI/ShopLockDialog").activeSelf);
		Assert.Equal("+2050", Find<UILabel>("UI/RewardDialog/Amount").text);

		// The currency label still shows 5000 and counts down over about a second: it is strictly
		// between the bounds at 0.5 s and exactly 2000 by 1.1 s.
		Assert.Equal("5000", Find<UILabel>("UI/Currency").text);
		Run(0.5f);
		int shown = int.Parse(Find<UILabel>("UI/Currency").text);
		Assert.InRange(shown, 2001, 4999);
		Run(0.6f);
		Assert.Equal("2000", Find<UILabel>("UI/Currency").text);
	}

	[Fact]
	public void BuyingNeedsTheWholePrice()
	{
		Find("UI/Shop").SetActive(true);
		// 5000 − 2001 = 2999, one short of 3000. The buy plays deny and changes nothing, leaving
		// the dialog open. One more coin makes the balance exact, and it ends at 0.
		Rvc.AddCurrency(-2001);
		string log = Output(BuyBall3);
		Assert.Contains("[sound] deny", log);
		Assert.Equal(2999, Rvc.currency);
		Assert.Equal(0, PlayerPrefs.GetInt("lockitem_4"));
		Assert.True(Find("UI/Shop/Ball3/Lock").activeSelf);
		Assert.True(Find("UI/ShopLockDialog").activeSelf);

		Rvc.AddCurrency(1);
		BuyBall3();
		Assert.Equal(0, Rvc.currency);
		Assert.Equal(1, PlayerPrefs.GetInt("lockitem_4"));
	}

	[Fact]
	public void FullCategoriesStartAtOneAndOnlyShopItemsRaiseLevelAndReward()
	{
		// Builds the LockItem inactive, so its Awake has not run when the controller configures
		// it.
		LockItem Item(TypeOfLock type)
		{
			var g = new GameObject("Item");
			g.SetActive(false);
			var l = g.AddComponent<LockItem>();
			l.typeLock = type;
			return l;
		}
		var full = new ListOfList();
		// Seven items, with Shop locks at positions 0 and 2. lockitem_1, lockitem_2 and
		// lockitem_102 mark items as already bought.
		for (int i = 0; i < 7; i++) full.listItems.Add(new ListItem { lockItem = Item(i == 0 || i == 2 ? TypeOfLock.Shop : TypeOfLock.Simple) });
		var other = new ListOfList();
		other.listItems.Add(new ListItem { lockItem = Item(TypeOfLock.Shop) });
		PlayerPrefs.SetInt("lockitem_1", 1);
		PlayerPrefs.SetInt("lockitem_2", 1);
		PlayerPrefs.SetInt("lockitem_102", 1);

		var go = new GameObject("RVC");
		go.SetActive(false);
		// The controller stays inactive while its fields are set. Activating it at the end runs
		// its setup with both categories present.
		var rvc = go.AddComponent<RewardedVideoController>();
		rvc.currencyLabel = go.AddComponent<UILabel>();
		rvc.rewardAmountLabel = rvc.rewardAmountLabelFree = rvc.currencyLabel;
		rvc.autogenerateShopPrices = true;
		rvc.lockItems.Add(full);
		rvc.lockItems.Add(other);
		go.SetActive(true);

		// The full category is numbered 1 to 7 and the other category's item gets 102. Only Shop
		// items are priced, and the Simple item between them does not raise the level from 1000 to
		// 3000.
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, full.listItems.Select(i => i.lockItem.itemIndex));
		Assert.Equal(102, other.listItems[0].lockItem.itemIndex);
		Assert.Equal(1000, full.listItems[0].price);
		Assert.Equal(3000, full.listItems[2].price);
		Assert.Equal(2500, other.listItems[0].price);
		Assert.Equal(2100, rvc.videoRewardAmount);
	}
}

public class ProgressBallTests : GameTest
{
	static GameObject Informer { get { return Find("UI/Informer"); } }

	static void ReopenShop()
	{
		Find("UI/Shop").SetActive(false);
		Find("UI/Shop").SetActive(true);
	}

	[Fact]
	public void LockedBallsAreRefusedWithTheReasonAndUnlockedOnesSelected()
	{
		Find("UI/Shop").SetActive(true);
		// Ball2 is selectable without a notice. Ball4 and Ball5 show their unlock reasons, and
		// neither changes helix_ball or the current model.
		Click("UI/Shop/Ball2");
		Assert.False(Informer.activeSelf);
		Click("UI/Shop/Ball4");
		Assert.True(Informer.activeSelf);
		Assert.Equal("Reach level  3  to unlock", Find<UILabel>("UI/Informer/Text").text);
		Click("UI/Shop/Ball5");
		Assert.Equal("Complete the achievement \"Floors destroyed\" ", Find<UILabel>("UI/Informer/Text").text);
		Assert.False(PlayerPrefs.HasKey("helix_ball"));
		Assert.Equal(0, HelixBall.Instance.currentModel);

		// After SetCurrentLevel the open shop keeps its old lock state, so the click selects
		// nothing until the shop is reopened.
		Call("Managers/Debug", "SetCurrentLevel");
		Click("UI/Shop/Ball4");
		Assert.False(PlayerPrefs.HasKey("helix_ball"));
		ReopenShop();
		Click("UI/Shop/Ball4");
		Assert.Equal(1, HelixBall.Instance.currentModel);
		Assert.Equal(1, PlayerPrefs.GetInt("helix_ball"));
		Assert.True(Find("Tower/Ball/Cat").activeSelf);

		// Paying all three DestroyFloor tiers unlocks Ball5, whose selection sets model 0 and
		// saves it.
		var floor = AchieveManager.Instance.GetAchieveWithType(Ach.DestroyFloor);
		floor.AddLevel(20);
		for (int i = 0; i < 3; i++) floor.GetReward();
		ReopenShop();
		Click("UI/Shop/Ball5");
		Assert.Equal(0, HelixBall.Instance.currentModel);
		Assert.Equal(0, PlayerPrefs.GetInt("helix_ball", -1));
	}
}

public class ProgressOfflineCashTests : GameTest
{
	static UILabel Money { get { return Find<UILabel>("UI/Piggy/Money"); } }

	static void ResumeAfter(double hours)
	{
		// Stores a moment that many hours ago as DateTime.ToBinary text, then broadcasts
		// OnApplicationPause(false) to run the resume path.
		PlayerPrefs.SetString("OfflineTimeValue", DateTime.Now.AddHours(-hours).ToBinary().ToString());
		Engine.Broadcast("OnApplicationPause", false);
	}

	[Fact]
	public void MoneyAccruesByTimeAwayUpToTheCap()
	{
		Assert.Equal("0 / 1000", Money.text);
		Assert.Equal("PigEmpty", Find<UI2DSprite>("UI/Piggy/Pig").sprite2D.name);
		// Half an hour gives 500, a rate of 1000 per hour, and 1000 is the cap at the first
		// upgrade level.
		ResumeAfter(0.5);
		Assert.Equal("500 / 1000", Money.text);
		Assert.Equal("PigFull", Find<UI2DSprite>("UI/Piggy/Pig").sprite2D.name);
		Assert.Equal(500, PlayerPrefs.GetInt("OfflineCashValue"));
		// A moment an hour in the future adds nothing, and five hours stops at the cap.
		ResumeAfter(-1);
		Assert.Equal("500 / 1000", Money.text);
		ResumeAfter(5);
		Assert.Equal("1000 / 1000", Money.text);
	}

	[Fact]
	public void CollectingCreditsTheMoney()
	{
		ResumeAfter(0.5);
		// Collecting adds 500 to reach 5500, empties the pig and disables Take until more money
		// accrues.
		Call("UI/Piggy", "CollectMoney");
		Assert.Equal(5500, RewardedVideoController.Instance.currency);
		Assert.Equal("0 / 1000", Money.text);
		Assert.Equal(0, PlayerPrefs.GetInt("OfflineCashValue"));
		Assert.False(Find<UIButton>("UI/Piggy/Take").isEnabled);
		Assert.Equal("PigEmpty", Find<UI2DSprite>("UI/Piggy/Pig").sprite2D.name);
		ResumeAfter(0.5);
		Assert.True(Find<UIButton>("UI/Piggy/Take").isEnabled);
	}

	[Fact]
	public void UpgradeCostsItsPriceAndRaisesTheCap()
	{
		// The upgrade costs 1000 of the 5000, shows 2h, stores level 2 and doubles the cap to
		// 2000.
		Call("UI/Piggy", "UpgradeOfflineContainer");
		Assert.Equal(4000, RewardedVideoController.Instance.currency);
		Assert.Equal("2h", Find<UILabel>("UI/Piggy/Hours").text);
		Assert.Equal(2, PlayerPrefs.GetInt("OfflineCashUpgradeValue"));
		ResumeAfter(5);
		Assert.Equal("2000 / 2000", Money.text);
	}

	[Fact]
	public void UpgradeIsRefusedWithoutMoneyAndAtTheTop()
	{
		// 5000 − 4001 = 999, under the 1000 price, so the upgrade is refused. The later +3001
		// brings the balance to 4000.
		RewardedVideoController.Instance.AddCurrency(-4001);
		Call("UI/Piggy", "UpgradeOfflineContainer");
		Assert.Equal(999, RewardedVideoController.Instance.currency);
		Assert.Equal("1h", Find<UILabel>("UI/Piggy/Hours").text);

		RewardedVideoController.Instance.AddCurrency(3001);
		// From stored level 9, after a resume with no time away, one upgrade reaches 10h and hides
		// its button. The next call charges nothing, so 4000 − 1000 = 3000 remains.
		PlayerPrefs.SetInt("OfflineCashUpgradeValue", 9);
		ResumeAfter(0);
		Call("UI/Piggy", "UpgradeOfflineContainer");
		Assert.Equal("10h", Find<UILabel>("UI/Piggy/Hours").text);
		Assert.False(Find("UI/Piggy/Upgrade").activeSelf);
		Call("UI/Piggy", "UpgradeOfflineContainer");
		Assert.Equal(3000, RewardedVideoController.Instance.currency);
	}
}

/*
 * Drives the Game scene through its reward paths: the timed gift, the video unlock of a shop ball,
 * the roulette, promo codes, daily rewards and the language texts. Each test acts by clicking or
 * sending methods to objects found by path, and reads coins from
 * RewardedVideoController.Instance.currency and saved state from PlayerPrefs. Prefs stay in memory
 * for the whole test, so Reload acts as a restart that keeps what was saved. The ad stub pays and
 * closes at once, so a video reward lands within the call that shows it.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using PromoCodes;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using Xunit;

public class RewardTests : GameTest
{
	/// <summary>
	/// The key TimeBasedItem builds for itemIndex 1; it holds the gift's time of use, so writing it
	/// moves the wait to any point.
	/// </summary>
	const string GiftTime = "timebaseditem_1_last_time";

	static int Coins { get { return RewardedVideoController.Instance.currency; } }

	/// <summary>
	/// GetFloat gives 0 for a counter never set.
	/// </summary>
	static float Achieved(string type) { return PlayerPrefs.GetFloat("achieve_level_" + type); }

	/// <summary>
	/// Sends the dialog's confirm method to the manager, as the yes button would.
	/// </summary>
	static void Yes(string dialog) { Call("Managers/RewardedVideo", dialog); }

	static void Reload()
	{
		// LoadScene only marks the scene; the first step builds it at the end of the frame and the
		// second lets every Start run.
		SceneManager.LoadScene("Game");
		Engine.Step(Frame);
		Engine.Step(Frame);
	}

	static void Enter(string code)
	{
		Call("Managers/Promo", "OpenPromoWindow");
		var input = Find<UIInput>("UI/Promo/Input");
		input.value = code;
		// The label only follows the value once UpdateLabel runs.
		input.UpdateLabel();
		Call("Managers/Promo", "CheckPromoCode");
	}

	static void SetGiftTime(DateTime time)
	{
		PlayerPrefs.SetString(GiftTime, time.ToBinary().ToString());
		// One frame lets TimeBasedItem.Update recompute the wait; it runs only while the item is
		// unavailable.
		Engine.Step(Frame);
	}

	// The gift pays the free reward, then waits, still across a restart, offering the video reward meanwhile.
	[Fact]
	public void GiftPaysFreeThenVideoUntilTheWaitEnds()
	{
		var timer = Find<UILabel>("UI/Gift/Timer");
		Assert.False(timer.gameObject.activeSelf);
		Click("UI/Gift");
		Assert.True(Find("UI/RewardDialogFree").activeSelf);
		// Starting from 5000 coins, the free gift pays 500.
		Assert.Equal("+500", Find<UILabel>("UI/RewardDialogFree/Amount").text);
		Yes("RewardDialogYes");
		Assert.Equal(5500, Coins);
		Assert.False(Find("UI/RewardDialogFree").activeSelf);
		Reload();
		timer = Find<UILabel>("UI/Gift/Timer");
		Assert.True(timer.gameObject.activeSelf);
		// About 3600 seconds remain just after use, so the timer reads 59 minutes and some
		// seconds.
		Assert.StartsWith("59m:", timer.text);
		// Used 30.5 minutes ago: 3600 − 1830 = 1770 seconds left, which is 29.5 minutes, so the
		// label starts with "29m:".
		SetGiftTime(DateTime.Now.AddMinutes(-30.5));
		Assert.StartsWith("29m:", timer.text);

		Click("UI/Gift");
		Assert.True(Find("UI/RewardDialog").activeSelf);
		Assert.False(Find("UI/RewardDialogFree").activeSelf);
		Yes("RewardDialogYes");
		// The video reward adds 2000 (5500 to 7500) and leaves the saved time alone, so the timer
		// stays shown.
		Assert.Equal(7500, Coins);
		Assert.False(Find("UI/RewardDialog").activeSelf);
		Assert.True(timer.gameObject.activeSelf);

		// Remaining is 3600 − 3601 = −1, so the item turns available again and the timer hides.
		SetGiftTime(DateTime.Now.AddSeconds(-3601));
		Assert.False(timer.gameObject.activeSelf);
		Click("UI/Gift");
		Yes("RewardDialogYes");
		Assert.Equal(8000, Coins);
	}

	static void AssertBall2Locked(bool locked)
	{
		var item = Find<LockItem>("UI/Shop/Ball2");
		// Unlock state is kept as 1 or 0 under "lockitem_" plus the item's index.
		Assert.Equal(locked ? 0 : 1, PlayerPrefs.GetInt("lockitem_" + item.itemIndex));
		Assert.Equal(locked, Find("UI/Shop/Ball2/Lock").activeSelf);
		// A locked ball's sprite is greyed to 0.3; an unlocked one is white.
		Assert.Equal(locked ? new Color(0.3f, 0.3f, 0.3f) : Color.white, Find<UI2DSprite>("UI/Shop/Ball2").color);
		Assert.False(Find("UI/SimpleLockDialog").activeSelf);
	}

	static void WatchForBall2()
	{
		Call("UI/Shop/Ball2", "ShowLockDialog");
		Assert.True(Find("UI/SimpleLockDialog").activeSelf);
		Yes("SimpleLockDialogYes");
	}

	// A watched video unlocks the Simple ball, and it stays unlocked after a restart.
	[Fact]
	public void VideoUnlocksSimpleBall()
	{
		Find("UI/Shop").SetActive(true);
		WatchForBall2();
		AssertBall2Locked(false);
		Reload();
		Find("UI/Shop").SetActive(true);
		AssertBall2Locked(false);
	}

	// With no ad loaded yet (no Start has run, so neither has AdMob's) the dialog closes and the ball stays locked.
	[Fact]
	public void VideoNotShownKeepsBallLocked()
	{
		// The ad instance is static and still loaded from the constructor's scene; showing it
		// clears that flag so no ad is ready until AdMob's Start runs.
		Engine.Reset();
		RewardBasedVideoAd.Instance.Show();
		SceneManager.LoadScene("Game");
		Engine.Step(Frame);
		WatchForBall2();
		// Only this frame runs the Starts; the dialog answered before them found no ad.
		Engine.Step(Frame);
		Find("UI/Shop").SetActive(true);
		AssertBall2Locked(true);
	}

	// A ball left with its video dialog open is not unlocked by a later video of the next scene.
	[Fact]
	public void LeftBallIsNotUnlockedByLaterVideo()
	{
		Find("UI/Shop").SetActive(true);
		Call("UI/Shop/Ball2", "ShowLockDialog");
		Reload();
		Click("UI/Gift");
		Yes("RewardDialogYes");
		Click("UI/Gift");
		Yes("RewardDialogYes");
		// 5000 + 500 free + 2000 video: both gift rewards paid while the ball left in the earlier
		// scene stayed locked.
		Assert.Equal(7500, Coins);
		Find("UI/Shop").SetActive(true);
		AssertBall2Locked(true);
	}

	// A spin pays, once the wheel stops, the prize its chance picks, and counts SpinWheel.
	[Fact]
	public void RoulettePaysPickedPrize()
	{
		Click("UI/BonusButton");
		Engine.Step(Frame);
		int before = Coins, t = 0;
		// Reseeding after the draw hands the spin the same first number, so the expected prize is
		// known in advance.
		Random.InitState(4);
		int rand = Random.Range(0, 100);
		Random.InitState(4);
		// The first prize whose running chance total passes the draw wins: with chances 50, 30, 20
		// and a draw of 62, 50 fails and 80 passes, so the second prize.
		var prize = RewardManager.Instance.roulettePrizes.First(p => rand < (t += p.chance));
		Click("UI/Bonus/Roulette/Spin");
		Assert.False(Find("UI/Bonus/Roulette/Spin/Free").activeSelf);
		Run(1f);
		// Nothing is paid while the wheel still turns.
		Assert.Equal(before, Coins);
		Run(3f);
		Assert.Equal(before + prize.num, Coins);
		// The wheel ends four full turns past the prize's stop angle.
		Assert.Equal(360 * 4 + prize.angle, Find<TweenRotation>("UI/Bonus/Roulette").to.z);
		Assert.Equal(1f, Achieved("SpinWheel"));
		Run(1f);
		// The finished tween pays only once.
		Assert.Equal(before + prize.num, Coins);
	}

	// The free spin, then a video spin for each coin left, a restart between them; with none left
	// the button is off.
	[Fact]
	public void RouletteButtonIsOffOnceItsVideoSpinsAreUsedUp()
	{
		Click("UI/BonusButton");
		Engine.Step(Frame);
		Click("UI/Bonus/Roulette/Spin");
		Run(4f);
		Reload();
		Click("UI/BonusButton");
		Engine.Step(Frame);
		var button = Find<Collider>("UI/Bonus/Roulette/Spin");
		// Three video spins follow the free one before the button's collider turns off.
		for (int spin = 1; spin < 4; spin++)
		{
			Assert.True(button.enabled);
			Click("UI/Bonus/Roulette/Spin");
			Run(4f);
		}
		Assert.False(button.enabled);
		Assert.False(Find("UI/Bonus/Roulette/Spin/Video").activeSelf);
	}

	// A code pays once, even after a restart; unknown or miscased codes show the error.
	[Fact]
	public void PromoCodePaysOnce()
	{
		Enter("HELLO");
		Assert.Equal(5500, Coins);
		Assert.False(Find("UI/Promo").activeSelf);
		// After a paid code the input goes back to its default text.
		Assert.Equal("Enter code", Find<UILabel>("UI/Promo/Input").text);
		AssertRefused("HELLO");
		Reload();
		foreach (var code in new[] { "HELLO", "hello", "NOPE" }) AssertRefused(code);
	}

	static void AssertRefused(string code)
	{
		int before = Coins;
		Enter(code);
		Assert.True(Find("UI/Promo").activeSelf);
		Assert.True(Find("UI/Promo/Invalid").activeSelf);
		Assert.Equal(before, Coins);
	}

	// An expired code is refused and stays unused; on its expiry day it still unlocks its ball.
	[Fact]
	public void ExpiredPromoCodeIsRefused()
	{
		var cat = Find<PromoCodeController>("Managers/Promo").promoCodes[1];
		var day = DateTime.Now.AddDays(-1);
		// expireDate keeps month, year and day in x, y and z.
		cat.expireDate = new Vector3(day.Month, day.Year, day.Day);
		AssertRefused("CAT");
		// A refused code is not marked as used.
		Assert.False(PlayerPrefs.HasKey("PromoCode_CAT"));
		Assert.Equal(0, PlayerPrefs.GetInt("lockitem_" + Find<LockItem>("UI/Shop/Ball3").itemIndex));

		day = DateTime.Now;
		// Expiring today still counts as valid.
		cat.expireDate = new Vector3(day.Month, day.Year, day.Day);
		Enter("CAT");
		Assert.False(Find("UI/Promo").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("lockitem_" + Find<LockItem>("UI/Shop/Ball3").itemIndex));
	}

	// One reward a day going through the week and starting over, each counting DailyBonus.
	[Fact]
	public void DailyRewardOncePerDay()
	{
		Click("UI/BonusButton");
		Assert.True(Find("UI/Bonus/Daily").activeSelf);
		// The label shows the saved day counted from one.
		Assert.Equal("1/7", Find<UILabel>("UI/Bonus/Daily/Day").text);
		Assert.Equal("+100", Find<UILabel>("UI/Bonus/Daily/Reward").text);
		Call("Managers/DailyRewards", "TakeReward");
		Assert.Equal(5100, Coins);
		Assert.Equal(1f, Achieved("DailyBonus"));
		Assert.Equal("2/7", Find<UILabel>("UI/Bonus/Daily/Day").text);
		Assert.False(Find<UIButton>("UI/Bonus/Daily/Take").isEnabled);
		// A second take the same day pays nothing and counts nothing.
		Call("Managers/DailyRewards", "TakeReward");
		Assert.Equal(5100, Coins);
		Assert.Equal(1f, Achieved("DailyBonus"));

		// A date one day back in yyyy-MM-dd form makes today's reward due again, paying 200 on day
		// two.
		PlayerPrefs.SetString("DailyRewardDate", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
		Click("UI/BonusButton");
		Assert.True(Find<UIButton>("UI/Bonus/Daily/Take").isEnabled);
		Call("Managers/DailyRewards", "TakeReward");
		Assert.Equal(5300, Coins);
		Assert.Equal(2f, Achieved("DailyBonus"));

		// Day index 6 is the seventh day: it pays 700 and wraps to 1/7, and the long gap since
		// 2000 does not send the week back to day one.
		PlayerPrefs.SetInt("DailyRewardDay", 6);
		PlayerPrefs.SetString("DailyRewardDate", "2000-01-01");
		Call("Managers/DailyRewards", "TakeReward");
		Assert.Equal(6000, Coins);
		Assert.Equal("1/7", Find<UILabel>("UI/Bonus/Daily/Day").text);
	}

	// Labels and sprites follow the system language, English for any other than Russian.
	[Fact]
	public void LanguageAppliesSystemLanguage()
	{
		string lang = Environment.GetEnvironmentVariable("LANG");
		try
		{
			Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
			Reload();
			Assert.Equal("Шары", Find<UILabel>("UI/Shop/Title").text);
			Assert.Equal("Игра окончена", Find<UILabel>("UI/GameOver/Title").text);
			Assert.Equal("FlagRussian", Find<UI2DSprite>("UI/Flag").sprite2D.name);
			Assert.Equal("Время в игре", Find<Achieve>("UI/AchievementsWindow/TimeInGame").achieveName);

			Environment.SetEnvironmentVariable("LANG", "de_DE.UTF-8");
			Reload();
			Assert.Equal("Balls", Find<UILabel>("UI/Shop/Title").text);
			Assert.Equal("FlagEnglish", Find<UI2DSprite>("UI/Flag").sprite2D.name);
			Assert.Equal("Time in game", LanguageTexts.Instance.GetText("Achievement_2"));

			var language = Find<LanguageTexts>("Managers/Language");
			// An empty Russian text or a null Russian sprite falls back to English for that entry
			// only, as the GameOver title shows.
			language.labelInfos[0].russian = "";
			language.spriteInfos[0].russian = null;
			Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
			Call("Managers/Language", "Start");
			Assert.Equal("Balls", Find<UILabel>("UI/Shop/Title").text);
			Assert.Equal("Игра окончена", Find<UILabel>("UI/GameOver/Title").text);
			Assert.Equal("FlagEnglish", Find<UI2DSprite>("UI/Flag").sprite2D.name);
		}
		finally
		{
			// Restoring LANG keeps the other tests in English.
			Environment.SetEnvironmentVariable("LANG", lang);
		}
	}
}

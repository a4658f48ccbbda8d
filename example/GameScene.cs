// The scenes of the game, built in code as Unity would load them from scene files: every field
// is set while the roots are inactive, then the roots are activated in order. Sprites and
// materials are blank placeholders; sounds are the clips of src/Resources/Sounds.
using System.Collections.Generic;
using System.Linq;
using Pet;
using PromoCodes;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Register must run before a scene is loaded by name, because the builders can only be reached
/// through the names given here.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Holds the roots made by Root since the last Activate. The list is shared by every builder,
	/// so each builder ends with Activate; otherwise its roots would be switched on by the next
	/// scene's Activate.
	/// </summary>
	static readonly List<GameObject> roots = new List<GameObject>();
	/// <summary>
	/// Filled by BuildGame and keyed by clip name. The later lookups such as sounds["reward"] throw
	/// KeyNotFoundException if no clip has exactly that name.
	/// </summary>
	static Dictionary<string, AudioClip> sounds;

	public static void Register()
	{
		// The Start scene's LoadGameOnStart is given levelName "Game", so that string must match
		// the name registered here.
		SceneManager.Register("Start", BuildStart);
		SceneManager.Register("Game", BuildGame);
	}

	static void BuildStart()
	{
		// The Start scene is one root whose only component is LoadGameOnStart, pointed at the Game
		// scene.
		Root("Start").AddComponent<LoadGameOnStart>().levelName = "Game";
		Activate();
	}

	/// <summary>
	/// The root is made inactive so that no component added below it runs Awake or OnEnable until
	/// every field is set and Activate switches the root on.
	/// </summary>
	static GameObject Root(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		roots.Add(go);
		return go;
	}

	/// <summary>
	/// Children are active by default but stay inactive in the hierarchy while their root is off.
	/// Passing active = false keeps a window such as GameOver or Shop hidden even after Activate.
	/// </summary>
	static GameObject Child(GameObject parent, string name, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Adds a UILabel to a new active child. The text is empty unless given, so labels the game
	/// fills in later start blank.
	/// </summary>
	static UILabel Label(GameObject parent, string name, string text = "")
	{
		var label = Child(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UI2DSprite Sprite(GameObject parent, string name)
	{
		return Child(parent, name).AddComponent<UI2DSprite>();
	}

	/// <summary>
	/// A sprite that carries only its name; Mat below likewise sets only a name and a color.
	/// </summary>
	static Sprite Blank(string name) { return new Sprite { name = name }; }

	static Material Mat(string name, Color color) { return new Material { name = name, color = color }; }

	/// <summary>
	/// Switches on the collected roots and empties the list so the next scene starts with none.
	/// </summary>
	static void Activate()
	{
		// Roots are switched on in creation order, so in BuildGame the Managers objects wake
		// before Tower, UI and Inventory. The root named "Prefabs" is never activated, so its
		// Part, Block and Reward objects serve only as templates, as in BlockGenerator's
		// Instantiate of the block.
		foreach (var root in roots.Where(r => r.name != "Prefabs")) root.SetActive(true);
		roots.Clear();
	}

	static void BuildGame()
	{
		// Every clip in the Sounds resources folder is loaded once per Game build. Two clips with
		// the same name would make ToDictionary throw an ArgumentException.
		sounds = Resources.LoadAll("Sounds").Cast<AudioClip>().ToDictionary(c => c.name);
		// These roots are activated in the order they are created here, except Prefabs.
		var managers = Root("Managers");
		var tower = Root("Tower");
		var ui = Root("UI");
		var inventory = Root("Inventory");
		var prefabs = Root("Prefabs");

		// Sounds and texts.
		var audio = Child(managers, "Audio").AddComponent<AudioPlayer>();
		// The one-shot source is whatever AudioSource is already on the object after
		// AddComponent<AudioPlayer>; GetComponent gives null if there is none. A second source is
		// added for looping, so one-shot and loop sounds use separate sources, and sources lists
		// them in that order.
		audio.oneShotSoundsSource = audio.GetComponent<AudioSource>();
		audio.loopSoundSource = audio.gameObject.AddComponent<AudioSource>();
		audio.sources = new[] { audio.oneShotSoundsSource, audio.loopSoundSource };
		// SoundPlayer is wired the same way as AudioPlayer, on its own object with its own pair of
		// sources.
		var sound = Child(managers, "Sound").AddComponent<SoundPlayer>();
		sound.oneShotSoundsSource = sound.GetComponent<AudioSource>();
		sound.loopSoundSource = sound.gameObject.AddComponent<AudioSource>();
		sound.sources = new[] { sound.oneShotSoundsSource, sound.loopSoundSource };

		var language = Child(managers, "Language").AddComponent<LanguageTexts>();
		var texts = new List<LanguageText>();
		// The English and Russian arrays are paired by index and each must hold ten names. The
		// loop reads both up to index 9 and would throw IndexOutOfRangeException on a shorter
		// array.
		string[] achieveNames = { "Ball collector", "Level reached", "Time in game", "Floors destroyed", "Chests opened", "Wheel spins", "Daily bonus", "Second chances", "Money collected", "All achievements" };
		string[] achieveNamesRu = { "Коллекционер", "Уровень", "Время в игре", "Разбито этажей", "Открыто сундуков", "Вращений колеса", "Ежедневный бонус", "Вторые шансы", "Собрано денег", "Все достижения" };
		// This produces the keys Achievement_0 to Achievement_9, in the same order as the name
		// arrays.
		for (int i = 0; i < 10; i++) texts.Add(new LanguageText { name = "Achievement_" + i, english = achieveNames[i], russian = achieveNamesRu[i] });
		texts.Add(new LanguageText { name = "ReachLevel_01", english = "Reach level", russian = "Достигните уровня" });
		texts.Add(new LanguageText { name = "ReachLevel_02", english = "to unlock", russian = "чтобы открыть" });
		texts.Add(new LanguageText { name = "GetAchievement", english = "Complete the achievement", russian = "Выполните достижение" });
		language.texts = texts.ToArray();

		var informer = Child(managers, "Informer").AddComponent<SimpleInformer>();
		var timeCounter = Child(managers, "TimeCounter").AddComponent<TimeCounter>();
		timeCounter.saveTime = 10f;
		var adMob = Child(managers, "AdMob").AddComponent<AdMob>();
		adMob.useRewardBasedVideo = true;

		// Rewarded video, currency and lock items.
		var rvc = Child(managers, "RewardedVideo").AddComponent<RewardedVideoController>();
		rvc.autogenerateShopPrices = true;
		rvc.useCustomCurrency = true;
		rvc.currency = 5000;
		rvc.successSound = sounds["success"];
		rvc.denySound = sounds["deny"];
		var achieveManager = Child(managers, "Achievements").AddComponent<AchieveManager>();
		var rewardManager = Child(managers, "Rewards").AddComponent<RewardManager>();
		var daily = Child(managers, "DailyRewards").AddComponent<DailyRewardsController>();
		var promo = Child(managers, "Promo").AddComponent<PromoCodeController>();
		var checker = Child(managers, "RVCChecker").AddComponent<RVC_Checker>();
		var priceChanger = Child(managers, "PriceChanger").AddComponent<PriceChanger>();
		Child(managers, "Debug").AddComponent<HelixGameDebug>().value_SetCurrentLevel = 5;

		// The tower game.
		var camera = Child(tower, "Camera");
		camera.AddComponent<Camera>();
		camera.transform.localPosition = new Vector3(0, 4, -10);
		// HelixCamera's ball is assigned further down, once the ball exists. Nothing runs before
		// Activate, so the order of assignments inside this method does not matter.
		var helixCamera = camera.AddComponent<HelixCamera>();
		helixCamera.heightOffset = 3f;
		var game = Child(tower, "Game");
		// HelixGame, BlockGenerator, MeshGenerator and ColorsSettings share one object.
		// BlockGenerator reaches HelixGame and MeshGenerator through their Instance fields when it
		// builds blocks.
		var helixGame = game.AddComponent<HelixGame>();
		var generator = game.AddComponent<BlockGenerator>();
		var meshGenerator = game.AddComponent<MeshGenerator>();
		var colors = game.AddComponent<ColorsSettings>();
		var rotate = Child(tower, "Rotate");
		// BlockGenerator parents every generated block under this transform, so rotating it turns
		// the whole tower at once; Program's NearestGap relies on this.
		helixGame.rotateObject = rotate.transform;
		// The pole is a child of Rotate, so it turns together with the blocks.
		var pole = Child(rotate, "Pole").AddComponent<MeshRenderer>();
		pole.material = Mat("Tower", Color.white);
		var background = Child(tower, "Background").AddComponent<MeshRenderer>();
		background.material = Mat("Gradient", Color.white);
		colors.towerRenderer = pole;
		colors.backgroundRenderer = background;
		colors.basicTransparentMaterial = Mat("Transparent", new Color(1, 1, 1, 0.5f));
		// Each entry sets the ball, tower, part, death-material and gradient colors as one set;
		// two sets are given.
		colors.colorSettings = new List<ColorSetting>
		{
			new ColorSetting { ballColor = new Color(1, 0.3f, 0.3f), towerColor = new Color(0.9f, 0.9f, 0.8f), basicPartColor = new Color(0.2f, 0.6f, 1), deathMaterial = Mat("Death", new Color(1, 0, 0)), backgroudGradientColorTop = new Color(0.5f, 0.8f, 1), backgroudGradientColorBottom = new Color(0.9f, 0.9f, 1) },
			new ColorSetting { ballColor = new Color(1, 0.8f, 0.2f), towerColor = new Color(0.3f, 0.3f, 0.3f), basicPartColor = new Color(0.4f, 1, 0.4f), deathMaterial = Mat("Death", new Color(0.2f, 0, 0)), backgroudGradientColorTop = new Color(1, 0.6f, 0.4f), backgroudGradientColorBottom = new Color(1, 0.9f, 0.7f) },
		};

		var ball = Child(tower, "Ball");
		// The ball is a child of Tower, not of Rotate, so it stays at its offset of -0.7 on z
		// while the tower turns beneath it.
		ball.transform.localPosition = new Vector3(0, 0, -0.7f);
		var helixBall = ball.AddComponent<HelixBall>();
		helixBall.bounceSound = sounds["bounce"];
		var sphere = Child(ball, "Sphere").AddComponent<MeshRenderer>();
		sphere.material = Mat("Ball", Color.white);
		// The cat model starts hidden and the sphere starts shown.
		var cat = Child(ball, "Cat", false);
		cat.AddComponent<SkinnedMeshRenderer>().material = Mat("Cat", Color.white);
		cat.AddComponent<CatBlinking>();
		// The shop balls in AddBall use ballModel 0 and 1, the two entries of this array.
		helixBall.models = new[] { sphere.gameObject, cat };
		helixCamera.ball = ball.transform;

		// Part lives under the inactive Prefabs root and is the template given to MeshGenerator as
		// partPrefab.
		var part = Child(prefabs, "Part");
		part.AddComponent<MeshFilter>();
		var partRenderer = part.AddComponent<MeshRenderer>();
		var helixPart = part.AddComponent<HelixPart>();
		helixPart.rb = part.AddComponent<Rigidbody>();
		helixPart.mr = partRenderer;
		helixPart.mc = part.AddComponent<MeshCollider>();
		helixPart.tweenRot = part.AddComponent<TweenRotation>();
		helixPart.tweenRot.style = UITweener.Style.PingPong;
		helixPart.tweenRot.duration = 2f;
		// The rotation tween is left disabled here.
		helixPart.tweenRot.enabled = false;
		// The two vectors bound a force per axis: x from -50 to 50, y from 50 to 100, z from 100
		// to 200.
		helixPart.vecForceMin = new Vector3(-50, 50, 100);
		helixPart.vecForceMax = new Vector3(50, 100, 200);
		helixPart.destroyAlpha = 0.4f;
		meshGenerator.partHeight = 0.5f;
		meshGenerator.partPrefab = part;

		var block = Child(prefabs, "Block").AddComponent<HelixBlock>();
		block.timeDestroy = 1f;
		// The throw effect starts inactive on the Block template.
		block.throwEffect = Child(block.gameObject, "Effect", false).AddComponent<ParticleSystem>();
		generator.blockPrefab = block;
		// BlockGenerator indexes this array with (int)type, so the entries must stay in TypePart
		// order Empty, Basic, Death. Empty has no material because empty parts never get a mesh.
		// With the default anglePerUnit of 5 degrees, an empty gap of 8 to 12 units spans 40 to 60
		// degrees.
		generator.typePart_Properties = new[]
		{
			new TypePart_Properties { typePart = TypePart.Empty, minAngleUnit = 8, maxAngleUnit = 12 },
			new TypePart_Properties { typePart = TypePart.Basic, minAngleUnit = 6, maxAngleUnit = 18, material = Mat("Basic", Color.white) },
			new TypePart_Properties { typePart = TypePart.Death, minAngleUnit = 3, maxAngleUnit = 8, material = Mat("Death", new Color(1, 0, 0)) },
		};
		// BlockGenerator blends each min and max pair by level. At level 11 with levelForMaxChance
		// 20, t is 0.5, giving an empty chance of 0.10, a death chance of 0.275 and a rotate
		// chance of 0.15.
		generator.emptyPartChance = new ChanceValuesForRandomize { minValue = 0.05f, maxValue = 0.15f };
		generator.deathPartChance = new ChanceValuesForRandomize { minValue = 0.15f, maxValue = 0.4f };
		generator.rotatePartChance = new ChanceValuesForRandomize { minValue = 0f, maxValue = 0.3f };

		var reward = Child(prefabs, "Reward");
		var helixReward = reward.AddComponent<HelixReward>();
		helixReward.rewardLabel = reward.AddComponent<UILabel>();
		helixReward.tweenPos = reward.AddComponent<TweenPosition>();
		helixReward.tweenPos.duration = 1f;
		helixReward.tweenPos.enabled = false;
		// EventDelegate finds the method by its name, so HelixReward's method must keep the name
		// EndTween for the tween's finish to reach it.
		helixReward.tweenPos.onFinished.Add(new EventDelegate(helixReward, "EndTween"));
		helixReward.minEndPosition = new Vector2(-50, 100);
		helixReward.maxEndPosition = new Vector2(50, 150);
		helixGame.rewardPrefab = helixReward;

		// The game's screen.
		helixGame.levelLabel = Label(ui, "Level");
		helixGame.scoreLabel = Label(ui, "Score");
		helixGame.rewardParent = Child(ui, "Rewards").transform;
		helixGame.rewardColor = Color.white;
		helixGame.immortalRewardColor = new Color(1, 0.8f, 0);
		// GameOver starts hidden. Its Title label must stay its first child, because the language
		// setup at the end of BuildGame fetches it with GetChild(0).
		var gameOver = Child(ui, "GameOver", false);
		Label(gameOver, "Title", "Game over");
		helixGame.gameOverWindow = gameOver;
		var secondChance = Child(gameOver, "SecondChance");
		var secondChanceItem = secondChance.AddComponent<HelixSecondChanceTBI>();
		// Gift uses itemIndex 1, SecondChance 2 and the roulette spin 3, so each time-based item
		// has its own index.
		secondChanceItem.itemIndex = 2;
		secondChanceItem.rewardType = TypeOfReward.Video;
		// 600 seconds is ten minutes.
		secondChanceItem.waitSeconds = 600f;
		helixGame.secondChanceButton = secondChance;
		helixGame.secondChance = secondChanceItem;

		var informerWindow = Child(ui, "Informer");
		informer.informerWindow = informerWindow;
		informer.labelInfo = Label(informerWindow, "Text");

		// Currency, lock and reward dialogs.
		rvc.currencyLabel = Label(ui, "Currency");
		// Only the label's parent starts hidden; the label itself is an active child of it.
		rvc.multiplierLabel = Label(Child(ui, "Multiplier", false), "Label");
		rvc.simpleLockUI = Child(ui, "SimpleLock", false);
		rvc.shopLockUI = Child(ui, "ShopLock", false);
		rvc.simpleLockDialogUI = Child(ui, "SimpleLockDialog", false);
		Label(rvc.simpleLockDialogUI, "Text", "Watch a video to unlock?");
		rvc.shopLockDialogUI = Child(ui, "ShopLockDialog", false);
		rvc.currentLockItemPriceLabel = Label(rvc.shopLockDialogUI, "Price");
		rvc.buyPriceLabel = Label(rvc.shopLockDialogUI, "BuyPrice");
		rvc.rewardDialogUI = Child(ui, "RewardDialog", false);
		rvc.rewardAmountLabel = Label(rvc.rewardDialogUI, "Amount");
		rvc.rewardDialogUIFree = Child(ui, "RewardDialogFree", false);
		rvc.rewardAmountLabelFree = Label(rvc.rewardDialogUIFree, "Amount");
		var gift = Child(ui, "Gift").AddComponent<TimeBasedItem>();
		gift.itemIndex = 1;
		gift.timerLabel = Label(gift.gameObject, "Timer");
		// These are the same four dialog objects created just above, so the checker sees every one
		// of them.
		checker.rvcWindows = new[] { rvc.simpleLockDialogUI, rvc.shopLockDialogUI, rvc.rewardDialogUI, rvc.rewardDialogUIFree };
		checker.slimeCamera = Child(ui, "Camera").AddComponent<Camera>();
		checker.rvcDisabledDepth = 1f;
		checker.rvcEnabledDepth = 3f;

		// The shop of balls: free, unlocked by video, bought, by level and by an achievement.
		var shop = Child(ui, "Shop", false);
		// The popup closer points at the shop object itself.
		shop.AddComponent<ClosePopup>().popup = shop;
		var shopTitle = Label(shop, "Title", "Balls");
		var balls = new ListOfList { name = "Balls" };
		// There is a single lock category. AddBall appends to balls.listItems in call order, so
		// listItems[2], used by the second promo code, is Ball3's LockItem.
		rvc.lockItems = new List<ListOfList> { balls };
		// A null lock type leaves the ball unlocked from the start. Ball2 is locked behind a video
		// and Ball3 behind the shop price; Ball4 and Ball5 depend on their own unlock type and
		// value instead.
		AddBall(shop, "Ball1", 0, HelixBallLockType.None, 0, null, balls);
		AddBall(shop, "Ball2", 1, HelixBallLockType.None, 0, TypeOfLock.Simple, balls);
		// AddBall returns the entry so a single ball can change a default, here turning off the
		// basic color for Ball3.
		AddBall(shop, "Ball3", 0, HelixBallLockType.None, 0, TypeOfLock.Shop, balls).isNeedUseBasicColor = false;
		AddBall(shop, "Ball4", 1, HelixBallLockType.LevelReached, 3, null, balls);
		AddBall(shop, "Ball5", 0, HelixBallLockType.Achievement_4_DestroyFloor, 0, null, balls);
		priceChanger.tr = shop.transform;

		// Achievements: one for each type, in the order of TypeAchive.
		var achievements = Child(ui, "AchievementsWindow", false);
		achieveManager.achievementsWindow = achievements;
		achieveManager.achieveInfos = new List<AchieveManager.AchieveInfo>();
		var achieves = new List<Achieve>();
		// One AchieveInfo and one Achieve are built per enum value in declaration order, so index
		// i of achieveInfos matches index i of achieves.
		foreach (AchieveManager.TypeAchive type in System.Enum.GetValues(typeof(AchieveManager.TypeAchive)))
		{
			// Each type gets three thresholds, matching the three rewards and the three dots
			// below. Types not named in the chain use 1, 5 and 20.
			float[] levels = type == AchieveManager.TypeAchive.TimeInGame ? new float[] { 60, 600, 3600 }
				: type == AchieveManager.TypeAchive.CollectMoney ? new float[] { 1000, 10000, 100000 }
				: type == AchieveManager.TypeAchive.AllAchieves ? new float[] { 3, 6, 10 } : new float[] { 1, 5, 20 };
			achieveManager.achieveInfos.Add(new AchieveManager.AchieveInfo { typeAchive = type, icon = Blank(type.ToString()), levels = levels, rewards = new[] { 100, 250, 500 } });
			var a = Child(achievements, type.ToString()).AddComponent<Achieve>();
			a.type = type;
			a.icon = Sprite(a.gameObject, "Icon");
			a.label = Label(a.gameObject, "Label");
			a.rewardAmount = Label(a.gameObject, "Reward");
			a.statusFill = Sprite(Child(a.gameObject, "Status"), "Fill");
			a.btnGetParent = Child(a.gameObject, "Get");
			a.btnGet = Child(a.btnGetParent, "Button");
			// GetReward is found by name, like EndTween above.
			a.btnGet.AddComponent<UIButton>().onClick.Add(new EventDelegate(a, "GetReward"));
			a.dots = new[] { Child(a.gameObject, "Dot1"), Child(a.gameObject, "Dot2"), Child(a.gameObject, "Dot3") };
			achieves.Add(a);
		}
		achieveManager.achieves = achieves.ToArray();

		// The bonus panel: daily rewards and the roulette.
		var bonus = Child(ui, "Bonus", false);
		// The opening button and the Close object both point at the same bonus panel; only the
		// opening one has active set to true.
		var open = Child(ui, "BonusButton").AddComponent<OpenBonusPanel>();
		open.bonusPanel = bonus;
		open.active = true;
		open.uiCenterOnClick = open.gameObject.AddComponent<UICenterOnClick>();
		var close = Child(bonus, "Close").AddComponent<OpenBonusPanel>();
		close.bonusPanel = bonus;
		daily.rewardsWindow = Child(bonus, "Daily", false);
		daily.dayLabel = Label(daily.rewardsWindow, "Day");
		daily.rewardLabel = Label(daily.rewardsWindow, "Reward");
		daily.takeButton = Child(daily.rewardsWindow, "Take").AddComponent<UIButton>();
		daily.getRewardSound = sounds["reward"];
		// One reward is added per day from 1 up to (int)DailyRewardsPeriod.Week, each worth 100
		// times its day number, so day 3 gives 300.
		for (int i = 1; i <= (int)DailyRewardsPeriod.Week; i++) daily.rewards.Add(new DailyReward { type = DailyRewardType.Money, amount = i * 100 });

		var roulette = Child(bonus, "Roulette").AddComponent<Roulette>();
		var wheel = roulette.gameObject.AddComponent<TweenRotation>();
		wheel.duration = 3f;
		wheel.enabled = false;
		roulette.rollSound = sounds["roll"];
		roulette.getRewardSound = sounds["reward"];
		var spin = Child(roulette.gameObject, "Spin");
		roulette.theButton = spin.AddComponent<Collider>();
		var spinItem = spin.AddComponent<CustomTimeBasedItem>();
		spinItem.itemIndex = 3;
		// 86400 seconds is 24 hours between free spins.
		spinItem.waitSeconds = 86400f;
		spinItem.rouletteScript = roulette;
		spinItem.freeButton = Child(spin, "Free");
		spinItem.videoButton = Child(spin, "Video");
		spinItem.timerLabel = Label(spin, "Timer");
		rewardManager.roulette = roulette;
		// The amounts and chances are paired by index. The chances add up to 100, and each prize
		// sits 60 degrees past the one before it, from 0 to 300.
		int[] amounts = { 100, 200, 300, 500, 1000, 2000 };
		int[] chances = { 30, 25, 20, 15, 7, 3 };
		for (int i = 0; i < amounts.Length; i++)
			rewardManager.roulettePrizes.Add(new RoulettePrize { chance = chances[i], angle = i * 60, type = DailyRewardType.Money, num = amounts[i] });

		// Promo codes, offline cash and the other buttons.
		promo.promoWindow = Child(ui, "Promo", false);
		promo.userInputLabel = Label(promo.promoWindow, "Input");
		// The UIInput shares an object with the label; Program's type command writes into this
		// input's value.
		promo.userInputLabel.gameObject.AddComponent<UIInput>().defaultText = "Enter code";
		promo.invalidCode = Child(promo.promoWindow, "Invalid");
		Label(promo.invalidCode, "Text", "Invalid code");
		promo.getRewardSound = sounds["reward"];
		promo.promoCodes.Add(new PromoCode { promoWord = "HELLO", rewardItems = { new PromoRewardItem { type = PromoRewardItemType.Money, amount = 500 } } });
		// The Custom reward hands over Ball3's LockItem, taken from the category filled by
		// AddBall.
		promo.promoCodes.Add(new PromoCode { promoWord = "CAT", useExpireDate = true, expireDate = new Vector3(12, 2030, 31), rewardItems = { new PromoRewardItem { type = PromoRewardItemType.Custom, lockItem = balls.listItems[2].lockItem } } });

		var piggy = Child(ui, "Piggy").AddComponent<OfflineCashController>();
		piggy.moneyLabel = Label(piggy.gameObject, "Money");
		piggy.takeButton = Child(piggy.gameObject, "Take").AddComponent<UIButton>();
		piggy.moneySlider = Sprite(piggy.gameObject, "Slider");
		piggy.upgradeButton = Child(piggy.gameObject, "Upgrade");
		piggy.upgradePriceLabel = Label(piggy.upgradeButton, "Price");
		piggy.hoursLabel = Label(piggy.gameObject, "Hours");
		piggy.pig2DSprite = Sprite(piggy.gameObject, "Pig");
		piggy.pigActiveSprite = Blank("PigFull");
		piggy.pigInactiveSprite = Blank("PigEmpty");
		piggy.getRewardSound = sounds["reward"];

		var tab = Child(ui, "Tab");
		tab.AddComponent<UI2DSprite>();
		tab.AddComponent<UIButton>();
		var tabScript = tab.AddComponent<Tab>();
		tabScript.spriteOn = Blank("TabOn");
		tabScript.spriteOff = Blank("TabOff");
		var url = Child(ui, "Rate").AddComponent<OpenUrl>();
		url.andoidURL = "https://example.com/rate";

		var flag = Sprite(ui, "Flag");
		language.labelInfos.Add(new LabelLanguageInfo { uiLabel = shopTitle, english = "Balls", russian = "Шары" });
		// This reaches the Title label by position, so it depends on Title being GameOver's first
		// child.
		language.labelInfos.Add(new LabelLanguageInfo { uiLabel = helixGame.gameOverWindow.transform.GetChild(0).GetComponent<UILabel>(), english = "Game over", russian = "Игра окончена" });
		language.spriteInfos.Add(new SpriteLanguageInfo { ui2dSprite = flag, english = Blank("FlagEnglish"), russian = Blank("FlagRussian") });

		// The inventory attachments are created under Prefabs, so they stay inactive like the
		// other templates.
		BuildInventory(inventory, prefabs);
		Activate();
	}

	/// <summary>
	/// Builds one shop entry with a LockItem and appends that LockItem to the category. A null
	/// lockType still stores Simple as typeLock, but with lockOnStart false, so the entry starts
	/// unlocked.
	/// </summary>
	static HelixSelectBall AddBall(GameObject shop, string name, int model, HelixBallLockType type, float unlockValue, TypeOfLock? lockType, ListOfList category)
	{
		var go = Child(shop, name);
		var ball = go.AddComponent<HelixSelectBall>();
		ball.ballModel = model;
		ball.isNeedUseBasicColor = true;
		ball.color = new Color(0.6f, 0.2f, 1);
		ball.material = Mat(name, Color.white);
		ball.colorUnlocked = Color.white;
		ball.colorLocked = new Color(0.3f, 0.3f, 0.3f);
		ball.spriteBall = go.AddComponent<UI2DSprite>();
		ball.type = type;
		ball.unlockValue = unlockValue;
		var lockItem = go.AddComponent<LockItem>();
		// For example, Ball1 with null gets Simple and lockOnStart false, while Ball3 gets Shop
		// and lockOnStart true.
		lockItem.typeLock = lockType ?? TypeOfLock.Simple;
		lockItem.lockOnStart = lockType != null;
		lockItem.useGlobalLock = false;
		lockItem.localLockUI = Child(go, "Lock");
		lockItem.ui2dSpriteIcon = Sprite(lockItem.localLockUI, "Icon");
		lockItem.simpleIcon = Blank("Video");
		lockItem.shopIcon = Blank("Coins");
		lockItem.priceLabel = Label(Child(lockItem.localLockUI, "Price"), "Label");
		ball.lockItem = lockItem;
		category.listItems.Add(new ListItem { lockItem = lockItem });
		return ball;
	}

	/// <summary>
	/// Builds an item database, a character with one attachment point per slot, one equipment slot
	/// view per slot, and a four-slot bag.
	/// </summary>
	static void BuildInventory(GameObject inventory, GameObject prefabs)
	{
		var database = Child(inventory, "Database").AddComponent<InvDatabase>();
		database.items.Add(new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 1, maxItemLevel = 10, attachment = Child(prefabs, "Sword") });
		database.items.Add(new InvBaseItem { id = 2, name = "Shield", slot = InvBaseItem.Slot.Shield, minItemLevel = 5, maxItemLevel = 15, attachment = Child(prefabs, "Shield") });
		database.items.Add(new InvBaseItem { id = 3, name = "Helmet", slot = InvBaseItem.Slot.Head, minItemLevel = 1, maxItemLevel = 20, attachment = Child(prefabs, "Helmet") });

		var character = Child(inventory, "Character");
		var equipment = character.AddComponent<InvEquipment>();
		// itemIDs hold InvBaseItem ids, so 1 names the Sword entry.
		character.AddComponent<EquipItems>().itemIDs = new[] { 1 };
		Child(character, "Hand").AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
		Child(character, "Arm").AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Shield;
		Child(character, "Head").AddComponent<InvAttachmentPoint>().slot = InvBaseItem.Slot.Head;
		Child(inventory, "Random").AddComponent<EquipRandomItem>().equipment = equipment;

		foreach (var slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Head })
		{
			// The slot's enum name makes the object names WeaponSlot, ShieldSlot and HeadSlot.
			var equipmentSlot = Child(inventory, slot + "Slot").AddComponent<UIEquipmentSlot>();
			equipmentSlot.equipment = equipment;
			equipmentSlot.slot = slot;
			equipmentSlot.label = equipmentSlot.gameObject.AddComponent<UILabel>();
		}
		var bag = Child(inventory, "Bag");
		var storage = bag.AddComponent<UIItemStorage>();
		storage.maxItemCount = 4;
		// The loop bound is maxItemCount, so there is exactly one UIStorageSlot for each index
		// from 0 to 3.
		for (int i = 0; i < storage.maxItemCount; i++)
		{
			var storageSlot = Child(bag, "Slot" + i).AddComponent<UIStorageSlot>();
			storageSlot.storage = storage;
			storageSlot.slot = i;
			storageSlot.label = storageSlot.gameObject.AddComponent<UILabel>();
		}
	}
}

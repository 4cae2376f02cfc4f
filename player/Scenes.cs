/*
 * Builds each of the game's scenes in code. Register gives Engine.AddScene one builder per scene
 * name, and each builder creates named objects, adds the game's components, fills their fields and
 * hooks buttons to handlers. The helpers near the end do the repeated work: Go and Ui make plain
 * and RectTransform objects, parented without keeping world placement. Label, Img and Btn add a
 * Text, Image or Button and hand it back, and Set writes private fields by reflection. Within a
 * builder, children are created in a fixed order wherever child indices count, and panels are
 * switched off only after their children and fields are in place. The two Settings overloads hold
 * the tuning values that BuildHome puts on its two managers.
 */
using System;
using System.IO;
using System.Reflection;
using Com.Privefen.indiegamedev;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// The game's four scenes as the Unity scenes would hold them: objects, inspector values and button
/// wiring, built in code from the game's own components. Each object is created in an order in
/// which every Awake finds what it reads.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Only hands the four builders over as delegates; nothing is built until one of them is
	/// called.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("LOADING", BuildLoading);
		Engine.AddScene("HOME", BuildHome);
		Engine.AddScene("GAMEPLAY", BuildGameplay);
		Engine.AddScene("SHOP", BuildShop);
	}

	/// <summary>
	/// The loader exists before the canvas, and its bar and fade image are assigned only after
	/// AddComponent has returned; the fade image then starts disabled.
	/// </summary>
	static void BuildLoading()
	{
		MainSceneLoader loader = Go("MainSceneLoader").AddComponent<MainSceneLoader>();
		Transform canvas = Ui("Canvas", null).transform;
		loader.loadingBar = Img("LoadingBar", canvas);
		loader.panelImage = Img("FadePanel", canvas);
		loader.panelImage.enabled = false;
	}

	/// <summary>
	/// The managers come first, each given its values straight after AddComponent, and the menu
	/// canvas follows; every menu panel sits under the SafeArea child rather than directly under
	/// the canvas.
	/// </summary>
	static void BuildHome()
	{
		GlobalConstantManager constants = Go("GlobalConstantManager").AddComponent<GlobalConstantManager>();
		Settings(constants);
		GlobalManager global = Go("GlobalManager").AddComponent<GlobalManager>();
		Settings(global);

		TattooManager tattoos = Go("TattooManager").AddComponent<TattooManager>();
		// Six regular tattoos named Tattoo0 to Tattoo5, each with its own blank sprite; the
		// default and the two reward tattoos are kept out of this array in their own fields.
		tattoos._tattoosList = new TattooList[6];
		for (int i = 0; i < tattoos._tattoosList.Length; i++)
		{
			tattoos._tattoosList[i] = Tattoo("Tattoo" + i);
		}
		tattoos._defaultCharacter = Tattoo("Default");
		tattoos._fb_RewardCharacter = Tattoo("Facebook");
		tattoos._instagram_RewardCharacter = Tattoo("Instagram");

		Go("LocalPlayerPrefs").AddComponent<LocalPlayerPrefs>();

		GameObject audio = Go("Audio");
		audio.AddComponent<Au>();
		So sounds = audio.AddComponent<So>();
		// Every public instance field of So gets its own clip named after the field: 4410 samples
		// at 44100 Hz on one channel last a tenth of a second, and false asks for a clip that is
		// not streamed. A public field of So whose type cannot hold an AudioClip makes SetValue
		// throw and stops the build.
		foreach (FieldInfo field in typeof(So).GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			field.SetValue(sounds, AudioClip.Create(field.Name, 4410, 1, 44100, false));
		}

		SceneFadeInOut fade = Go("SceneFadeInOut").AddComponent<SceneFadeInOut>();
		// The fade canvas is a child of the SceneFadeInOut object, not a root, so the panel, its
		// image and the loading text all sit under that object's transform.
		fade.panel = Ui("FadeCanvas", fade.transform);
		fade.panelImage = Img("FadePanel", fade.panel.transform);
		fade.loadingText = Label("LoadingText", fade.panel.transform, "LOADING...");
		fade.textColor = Color.white;
		fade.textClearColor = Color.clear;

		Go("CustomAnalyticsEvents").AddComponent<CustomAnalyticsEvents>();
		Go("MyAdManager").AddComponent<MyAdManager>();
		Go("IAP_MANAGER").AddComponent<IAP_MANAGER>();
		Go("ModeManager").AddComponent<ModeManager>();

		GameObject canvas = Ui("Canvas", null);
		MainMenuUIManager menu = Go("MainMenuUIManager").AddComponent<MainMenuUIManager>();
		// SetCanvasBounds goes on the canvas itself and is handed both the canvas rect and
		// SafeArea; area then names SafeArea, the parent of every home panel and link below.
		SetCanvasBounds bounds = canvas.AddComponent<SetCanvasBounds>();
		bounds.canvas = (RectTransform)canvas.transform;
		bounds.panel = (RectTransform)Ui("SafeArea", canvas.transform).transform;
		Transform area = bounds.panel;

		menu.mainStaticPanel = Ui("StaticPanel", area);
		menu._playerName = Label("PlayerName", menu.mainStaticPanel.transform);
		menu._endlessBestScore = Label("BestScore", menu.mainStaticPanel.transform);
		menu.crystalsAmountText = Label("Crystals", menu.mainStaticPanel.transform);
		Ui("LogoDot", menu.mainStaticPanel.transform).AddComponent<LogoDotRotation>();

		// Each direct child of the two panels has an Animator for ButtonAppear/ButtonDissapear.
		menu.mainPanel = Ui("MainPanel", area);
		Transform main = menu.mainPanel.transform;
		Animated(Btn("PlayButton", main, menu._StartEndlessGame));
		Animated(Btn("SettingsButton", main, menu._OnClickSettings));
		// Btn has already wired _OnclickOpenShop; ShopButton is added to the same object and gets
		// the SelectedSkin image's object as its tattoo.
		Button shop = Animated(Btn("ShopButton", main, menu._OnclickOpenShop));
		ShopButton shopButton = shop.gameObject.AddComponent<ShopButton>();
		shopButton.tattoo = Img("SelectedSkin", shop.transform).gameObject;
		Animated(Btn("LeaderboardsButton", main, menu._OnClickLeaderBoards));
		Animated(Btn("RateUsButton", main, menu._OnClickRateUs));
		Animated(Btn("ChangeNameButton", main, menu._OnclickChangeName));
		Animated(Btn("HowToPlayButton", main, menu._OnclickOpenHowToPlay));

		menu.settingsPanel = Ui("SettingsPanel", area);
		Transform settings = menu.settingsPanel.transform;
		// The settings panel starts turned 180 degrees about the z axis, while the main panel
		// keeps its unrotated placement.
		settings.localRotation = Quaternion.Euler(0, 0, 180);
		Button sound = Animated(Btn("SoundButton", settings, menu._OnClickSound));
		SoundsButtonStateChecker soundState = sound.gameObject.AddComponent<SoundsButtonStateChecker>();
		soundState.soundOn = Img("SoundOn", sound.transform).gameObject;
		soundState.soundOff = Img("SoundOff", sound.transform).gameObject;
		// Added after the _OnClickSound listener that Btn registered, so on each click the state
		// checker runs once the menu handler has run; the vibrate button below is wired the same
		// way.
		sound.onClick.AddListener(soundState.CheckButtonstate);
		Button vibrate = Animated(Btn("VibrateButton", settings, menu._OnClickVibrate));
		VibrateButtonStateChecker vibrateState = vibrate.gameObject.AddComponent<VibrateButtonStateChecker>();
		vibrateState.vibOn = Img("VibrateOn", vibrate.transform).gameObject;
		vibrateState.vibOff = Img("VibrateOff", vibrate.transform).gameObject;
		// The vibrate button starts with only its on image active; both sound images are left
		// active.
		vibrateState.vibOff.SetActive(false);
		vibrate.onClick.AddListener(vibrateState.CheckButtonstate);
		Animated(Btn("NoAdsButton", settings, menu._OnClickNoAds));
		Animated(Btn("RestorePurchaseButton", settings, menu._OnClickRestorePurchase));
		Animated(Btn("CloseSettingsButton", settings, menu._OnClickCloseSettings));

		menu.playerNamePanel = Ui("PlayerNameDialog", area);
		PlayerNameDialog dialog = menu.playerNamePanel.AddComponent<PlayerNameDialog>();
		dialog.title = Label("Title", dialog.transform, "YOUR NAME");
		dialog.input = Ui("NameField", dialog.transform).AddComponent<InputField>();
		dialog.placeHolder = Label("Placeholder", dialog.input.transform);
		dialog.playerNameText = Label("NameText", dialog.input.transform);
		dialog.input.onEndEdit.AddListener(dialog.UpdatePlayerName);
		// The lambda ignores the typed name and only asks the menu to refresh; it runs after
		// UpdatePlayerName, which was added first and receives the text.
		dialog.input.onEndEdit.AddListener(name => menu._InitializeScore());
		Btn("CloseNameButton", dialog.transform, menu._OnClickCloseChangeName);
		// Hidden only after its fields and listeners are set, so the dialog is complete but starts
		// off; the how-to-play panel below follows the same pattern.
		menu.playerNamePanel.SetActive(false);

		menu.howToPlayPanel = Ui("HowToPlayPanel", area);
		Label("HowToPlayText", menu.howToPlayPanel.transform, "Hold to charge, let go to launch. Eat what is smaller, flee what is bigger.");
		Btn("CloseHowToPlayButton", menu.howToPlayPanel.transform, menu._OnclickCloseHowToPlay);
		menu.howToPlayPanel.SetActive(false);

		GameObject link = Ui("TermsLink", area);
		// The link text carries an anchor tag whose href is terms; testHref sits on the same
		// object as the TextPic that shows it.
		link.AddComponent<TextPic>().text = "Read our <a href=terms>terms</a>";
		link.AddComponent<testHref>();
		Ui("Accordion", area).AddComponent<Accordion>();

		// The home, gameplay and shop scenes each add their own AndroidInput object; the loading
		// scene has none.
		Go("AndroidInput").AddComponent<AndroidInput>();
	}

	static void BuildGameplay()
	{
		GameObject camera = Go("Main Camera");
		// Tagged MainCamera so that Camera.main returns it.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 10;
		AdjustCameraRatio ratio = camera.AddComponent<AdjustCameraRatio>();
		// Writes the private sizeScreenTarget with a 9 by 16 portrait target, a width-to-height
		// ratio of 0.5625.
		Set(ratio, "sizeScreenTarget", new TargetScreenSize { width = 9, height = 16 });
		CameraFollow follow = camera.AddComponent<CameraFollow>();

		// The borders are laid out for a scale of one, which GamePlayAreaManager sets to the play
		// area's size: walls at +-3 local units.
		GamePlayAreaManager area = Go("GamePlayArea").AddComponent<GamePlayAreaManager>();
		area.background = Go("Background", area.transform);
		area.background.AddComponent<SpriteRenderer>();
		area.borders = Go("Borders", area.transform);
		// With a centre at 3.25 and a thickness of 0.5, each wall's inner face lies at exactly 3;
		// a length of 7 spans -3.5 to 3.5, so neighbouring walls overlap at the corners and leave
		// no gap.
		Wall("LeftBorder", area.borders.transform, new Vector2(-3.25f, 0), new Vector2(0.5f, 7f));
		Wall("RightBorder", area.borders.transform, new Vector2(3.25f, 0), new Vector2(0.5f, 7f));
		Wall("TopBorder", area.borders.transform, new Vector2(0, 3.25f), new Vector2(7f, 0.5f));
		Wall("BottomBorder", area.borders.transform, new Vector2(0, -3.25f), new Vector2(7f, 0.5f));

		GameObject canvas = Ui("GameplayCanvas", null);
		Transform ui = canvas.transform;

		ScoreManager scores = Go("ScoreManager").AddComponent<ScoreManager>();
		ScoreBoard board = Go("ScoreBoard").AddComponent<ScoreBoard>();
		GameObject boardPanel = Ui("ScoreBoardPanel", ui);
		board._parentRect = (RectTransform)boardPanel.transform;
		// The entry template is a prefab with an Image; Place and Name become its first and second
		// children.
		board.entry = Engine.Prefab("Entry", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
		Label("Place", board.entry.transform);
		Label("Name", board.entry.transform);

		ChallengeManager challenges = Go("ChallengeManager").AddComponent<ChallengeManager>();
		// Reads Challenges.xml from the folder the program runs from, at scene build time; if the
		// file is missing, ReadAllText throws and the gameplay scene is left unfinished.
		challenges.xmlRawChallenges = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Challenges.xml")));

		// The ball: arrow at child 0 and the freeze effect at child 1.
		GameObject ball = Go("Player");
		ball.tag = "player";
		// The same drag of 1 and collider radius of 0.5 as the enemy prefab, so ball and enemies
		// have matching bodies at equal scale.
		ball.AddComponent<Rigidbody2D>().drag = 1;
		ball.AddComponent<CircleCollider2D>().radius = 0.5f;
		ball.AddComponent<SpriteRenderer>();
		// Arrow and Freeze are created first so they are children 0 and 1; Emoji, ForceBar and
		// MagnetEffect, created below, become children 2 to 4.
		Go("Arrow", ball.transform).AddComponent<SpriteRenderer>();
		Go("Freeze", ball.transform).SetActive(false);
		PlayerController player = ball.AddComponent<PlayerController>();
		player.playerEmoji = Go("Emoji", ball.transform);
		player.playerEmoji.AddComponent<SpriteRenderer>();
		player._ImageForceProgress = Img("ForceBar", ball.transform);
		PointGrabber grabber = ball.AddComponent<PointGrabber>();
		// The grow Animator sits on the ball itself, while the magnet Animator is on its own
		// MagnetEffect child.
		grabber._playerGrowAnim = ball.AddComponent<Animator>();
		grabber._magnetAnimator = Go("MagnetEffect", ball.transform).AddComponent<Animator>();
		// CameraFollow was added before the ball existed, so its target is filled in only here.
		follow.target = ball.transform;

		Go("GameManager").AddComponent<GameManager>().player = ball;

		UIManager manager = Go("UIManager").AddComponent<UIManager>();
		manager._crystalsPanel = Ui("CrystalsPanel", ui);
		Label("CrystalsText", manager._crystalsPanel.transform);
		manager._scorePanel = Ui("ScorePanel", ui);
		manager._textScore = Label("ScoreText", manager._scorePanel.transform, "0");
		// The score panel starts hidden; the debug TapButton is later parented to it, so that
		// button shows and hides with this panel.
		manager._scorePanel.SetActive(false);
		manager._timerPanel = Ui("TimerPanel", ui);
		Timer timer = manager._timerPanel.AddComponent<Timer>();
		timer._TimerText = Label("TimerText", manager._timerPanel.transform);
		Btn("TimeBonusButton", manager._timerPanel.transform, timer._GiveTimeBonus);
		manager._timerPanel.SetActive(false);
		// The panel built above for ScoreBoard is also handed to the UI manager, so both refer to
		// the same object.
		manager._enemyScoreBoard = boardPanel;
		manager._challengeSlider = Ui("ChallengeSlider", ui);
		manager._challengeSlider.AddComponent<Animator>();
		manager._challengeSlider.AddComponent<ChallengeSlider>();
		manager.challengeTitle = Label("ChallengeTitle", manager._challengeSlider.transform);
		manager.challengeDescription = Label("ChallengeDescription", manager._challengeSlider.transform);
		manager._gamePlayInstructionText = Label("InstructionText", ui);
		manager._gamePlayInstructionText.gameObject.AddComponent<Animator>().enabled = false;

		// The game-over screen.
		manager._gameOverPanel = Ui("GameOverPanel", ui);
		Transform over = manager._gameOverPanel.transform;
		manager._gameOverTitle = Label("GameOverTitle", over);
		manager._currentScore = Label("CurrentScore", over);
		manager._bestScore = Label("BestScore", over);
		manager._deaths = Label("Deaths", over);
		manager._replayButton = Btn("ReplayButton", over, manager._OnClickReplay);
		manager._reviveButton = Btn("ReviveButton", over, manager._OnClickRevive);
		FillUpTimer fill = manager._reviveButton.gameObject.AddComponent<FillUpTimer>();
		fill.loadingBar = Img("ReviveBar", manager._reviveButton.transform);
		Set(fill, "speed", 20f);
		manager._videoRewardButton = Btn("VideoRewardButton", over, manager._OnClickReward);
		Label("VideoRewardText", manager._videoRewardButton.transform);
		manager._replayButtonSmall = Btn("ReplaySmallButton", over, manager._OnClickReplay);
		manager._likeButton = Btn("LikeFacebookButton", over, manager._OnClickLikeFB);
		Btn("LikeTwitterButton", over, manager._OnClickLikeTW);
		Btn("LikeInstagramButton", over, manager._OnClickLikeInstagram);
		manager._shareButton = Btn("ShareButton", over, manager._OnClickShare);
		manager._giftButton = Btn("GiftButton", over, manager._OnClickGift);
		manager._unlockButton = Btn("UnlockTattooButton", over, manager._OnClickUnlockTattoo);
		manager._noThanksButton = Btn("NoThanksButton", over, manager._OnClickNoThanks);
		Btn("HomeButton", over, manager._OnClickHome);
		Btn("ShopButton", over, manager._OnclickOpenShop);
		manager._showRewardsButton = Ui("RewardsShown", over);
		Label("RewardText", manager._showRewardsButton.transform);
		GameObject unlockPanel = Ui("UnlockEmojiPanel", over);
		// These two fields are private, so Set writes them by reflection; renaming either field
		// makes this line fail.
		Set(manager, "_unlockEmojiPanel", unlockPanel);
		Set(manager, "_newEmojiImage", Img("NewEmoji", unlockPanel.transform));
		manager._playWihtNewButton = Btn("PlayWithNewButton", unlockPanel.transform, manager._OnClickPlayWithNew);
		Btn("CloseUnlockButton", unlockPanel.transform, manager._OnClickCloseEmojiUnlock);
		unlockPanel.SetActive(false);
		// These seven buttons are hidden one by one; the like, share, home and shop buttons stay
		// active inside the panel.
		foreach (Button button in new[] { manager._replayButton, manager._reviveButton, manager._videoRewardButton, manager._replayButtonSmall, manager._giftButton, manager._unlockButton, manager._noThanksButton })
		{
			button.gameObject.SetActive(false);
		}
		manager._showRewardsButton.SetActive(false);
		// The panel itself is hidden last, after every child has its starting state.
		manager._gameOverPanel.SetActive(false);
		manager._challengesPanel = Ui("ChallengesPanel", ui);
		Label("ChallengesTitle", manager._challengesPanel.transform, "CHALLENGES");
		manager._challengesPanel.SetActive(false);

		RandomnessManager randomness = Go("RandomnessManager").AddComponent<RandomnessManager>();
		Go("NicknameManager").AddComponent<NicknameManager>();
		DotSpawner spawner = Go("DotSpawner").AddComponent<DotSpawner>();
		// The same DotSpawner is given to both RandomnessManager and the ball's PointGrabber.
		randomness._DotSpawnerRef = spawner;
		grabber._DotSpawnerRef = spawner;
		GameObject plusOne = Engine.Prefab("ScorePopup");
		Label("PlusOne", plusOne.transform, "+1");
		spawner._scorePrefab = plusOne;
		ObjectPooling pooling = Go("ObjectPooling").AddComponent<ObjectPooling>();
		// Three pools keyed by name, all with trigger colliders: dots use a radius of 0.25,
		// crystals and magnets 0.3, and only dots and crystals get MagnetScript.
		pooling.pools = new[] {
			new Pool { name = "BASE_DOT", prefab = Pickup("Dot", "collectible_dot", 0.25f, true) },
			new Pool { name = "DOT_CRYSTAL", prefab = Pickup("Crystal", "collectible_crystal", 0.3f, true) },
			new Pool { name = "DOT_MAGNET", prefab = Pickup("Magnet", "collectible_magnet", 0.3f, false) }
		};

		EnemiesManager enemies = Go("EnemiesManager").AddComponent<EnemiesManager>();
		enemies._enemyPrefab = Enemy();
		enemies._nickNamePrefab = Engine.Prefab("Nickname");
		// The nickname prefab carries a FixRotation and a single label child.
		enemies._nickNamePrefab.AddComponent<FixRotation>();
		Label("NicknameText", enemies._nickNamePrefab.transform);

		// The debug overlay, with the taps counter of the moves round; its tap button shows with the
		// score during a round.
		GameObject debugPanel = Ui("DebugPanel", ui);
		DebugOutput debug = debugPanel.AddComponent<DebugOutput>();
		debug._fpsText = Label("Fps", debugPanel.transform);
		debug._dotsText = Label("DotsOnBoard", debugPanel.transform);
		debug._crystalText = Label("CrystalsOnBoard", debugPanel.transform);
		debug._tapsText = Label("Taps", debugPanel.transform);
		debug._iapText = Label("AdsRemoved", debugPanel.transform);
		TapsCount taps = debugPanel.AddComponent<TapsCount>();
		// DebugOutput and TapsCount share one Taps text object, so both write to the same label.
		taps._tapCountText = debug._tapsText;
		Btn("TapButton", manager._scorePanel.transform, taps.DecreaseTapCount);

		Go("AndroidInput").AddComponent<AndroidInput>();
	}

	static void BuildShop()
	{
		// The scroll view object is created before its canvas, and all of its fields are assigned
		// afterwards.
		UIScrollView shop = Go("UIScrollView").AddComponent<UIScrollView>();
		GameObject canvas = Ui("ShopCanvas", null);
		shop._shopPanel = Ui("ShopPanel", canvas.transform);
		Transform panel = shop._shopPanel.transform;
		shop._contentParent = (RectTransform)Ui("Content", panel).transform;
		// The "100" on the tattoo item is fixed text; it matches Tatoo_Price in
		// Settings(GlobalManager) but is not read from it, so a price change needs both. The
		// default item gets an empty locked label.
		shop._itemPrefab = ShopItem("TattooItem", "100");
		shop._fbItemPrefab = ShopItem("FacebookItem", "LIKE US");
		shop._instagramItemPrefab = ShopItem("InstagramItem", "FOLLOW US");
		shop._defaultItemPrefab = ShopItem("DefaultItem", "");
		// The empty item has an Image and a Button but none of the four children that ShopItem
		// adds.
		shop._emptyItemPrefab = Engine.Prefab("EmptyItem", typeof(RectTransform), typeof(Image), typeof(Button));
		shop._UnlockParticle = Ui("UnlockParticle", panel);
		shop._UnlockParticle.AddComponent<ParticleSystem>();
		shop._CrystalsParticle = Ui("CrystalsParticle", panel);
		shop._CrystalsParticle.AddComponent<ParticleSystem>();
		shop._playerNameText = Label("ShopTitle", panel, "SHOP");
		shop.crystalsAmountText = Label("Crystals", panel);
		shop._buttonPlay = Btn("PlayButton", panel, shop._OnClickPlay);
		shop._buttonGetMoreCrystalsMain = Btn("MoreCrystalsButton", panel, shop.GetMoreCrystalsOpen);
		shop._buttonCloseShop = Btn("CloseShopButton", panel, shop._OnClickClose);
		shop._moreCrystalsPanel = Ui("MoreCrystalsPanel", panel);
		shop._moreCrystalsPanel.AddComponent<Animator>();
		shop._buttonGetMoreCrystalsPopup = Btn("WatchVideoButton", shop._moreCrystalsPanel.transform, shop._OnGetMoreCrystalsAd);
		Btn("CloseMoreCrystalsButton", shop._moreCrystalsPanel.transform, shop._OnClickMoreCrystalsClose);

		Go("AndroidInput").AddComponent<AndroidInput>();
	}

	static void Settings(GlobalConstantManager c)
	{
		string[] names = { "Player", "Arrow", "Smaller", "Bigger", "Red", "Green", "Blue", "Purple" };
		c._Colors = new Colors[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// Values run from (0, 1, 0.5) for Player at index 0 to (0.875, 0.125, 0.5) for Purple
			// at index 7; indexes 4 to 7 are tagged playerCol and the first four get an empty tag.
			c._Colors[i] = new Colors { ID = i, Color_Name = names[i], Color_Value = new Color(i / 8f, 1 - i / 8f, 0.5f), Color_Tag = i >= 4 ? "playerCol" : "" };
		}
		// 12000 pixels make a play area of 120 by 120 units.
		c.MAX_HEIGHT = 12000;
		c.MAX_WIDTH = 12000;
		// Taken from the ROUND_TIME environment variable and parsed in the current culture: "30"
		// gives 30, an unset variable gives 0, and text float.Parse cannot read throws and stops
		// the home scene build.
		c.ROUND_TIME = float.Parse(Environment.GetEnvironmentVariable("ROUND_TIME") ?? "0");
		c.TIME_BONUS = 5;
		c.CAM_INCREASE_VALUE = 0.02f;
		c.SCALE_DIFFERENCE_TO_BOUNCE = 0.8f;
		c.GAME_OVER_DELAY_TIME = 1;
		c.GAP_BETWEEN_CLONS = 2;
		c.MAX_INITIAL_CLONE_DOTS = 120;
		c.MAX_INITIAL_CRYSTALS = 10;
		c.MAX_INITIAL_MAGNETS = 3;
		c.MAX_DOTS_ON_SPAWN_ANIMATION = 10;
		c.PLAYER_ENEMY_SIZE_INCREASE_VALUE = 0.1f;
		c.PLAYER_ENEMY_DECREASE_SIZE_VALUE_PER_DOT = 0.005f;
		c.PLAYER_ENEMY_MAX_SIZE = 6;
		c.MAX_FORCE_VALUE_FOR_DOT = 800;
		c.DECREASE_FORCE_VALUE_PER_DOT = 2;
		c.MIN_FORCE_VALUE_FOR_DOT = 200;
		c.ARROW_ROTATING_SPEED = 180;
		c.CHARGE_POWER = 10;
		c.MAX_INITIAL_ENEMIES = 7;
		c.MAX_FORCE_ENEMY = 800;
		c.MIN_FORCE_ENEMY = 200;
		c.Start_At_Random_Size = true;
		c.Max_Random_Size = 4;
		c.ENDLESS_MODE_INSTRUCTION_TEXT = "HOLD TO CHARGE, RELEASE TO LAUNCH";
		c.TIMEAATACK_MODE_INSTRUCTION_TEXT = "EAT AS MUCH AS YOU CAN IN TIME";
		c.MOVES_MODE_INSTRUCTION_TEXT = "EVERY TAP COUNTS";
	}

	static void Settings(GlobalManager g)
	{
		// The same id fills both leaderboard fields.
		g.LeaderboardID = "best_score";
		g.GoogleLeaderboardID = "best_score";
		g.HZPublisherID = "publisher-id";
		g.Free_Crystal_Gift_After_Initial_Rounds = 3;
		g.Free_Crystal_Gift_Initial_Value = 50;
		g.Free_Crystal_Gift_Minimum_Value = 10;
		g.Free_Crystal_Gift_Decrease_Value = 10;
		g.Free_Crystal_Gift_After_Normal_Rounds = 5;
		g.Video_Crystal_Reward = 20;
		g.Show_Video_After_Games = 4;
		g.Show_Intestitial_After_Games = 3;
		g.Tatoo_Price = 100;
		g.Minimum_Revive_Score = 5;
		g.Crystal_Reward_For_Sharing_Score = 10;
		g.Min_Score_For_Share_Reward = 5;
		g.magnetRadius = 5;
		g.magnetDuration = 5;
	}

	/// <summary>
	/// SetParent with false keeps the local position, rotation and scale instead of the world ones,
	/// so a new child starts at its parent's origin; a null parent leaves a root object.
	/// </summary>
	static GameObject Go(string name, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	/// <summary>
	/// Like Go, but the object has a RectTransform from the start, which the builders' casts of
	/// transform to RectTransform rely on.
	/// </summary>
	static GameObject Ui(string name, Transform parent)
	{
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Ui(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Img(string name, Transform parent)
	{
		return Ui(name, parent).AddComponent<Image>();
	}

	/// <summary>
	/// Every button also gets an Image on its own object, and the handler is added from code as a
	/// runtime listener.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction onClick)
	{
		Button button = Ui(name, parent).AddComponent<Button>();
		button.gameObject.AddComponent<Image>();
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// Returns the same button, so the call can wrap Btn and its result still be kept.
	/// </summary>
	static Button Animated(Button button)
	{
		button.gameObject.AddComponent<Animator>();
		return button;
	}

	static Sprite Blank(string name)
	{
		// A 1 by 1 pixel texture with its pivot at the bottom-left corner; at Sprite.Create's
		// default of 100 pixels per unit, the sprite is 0.01 units wide.
		Sprite sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		sprite.name = name;
		return sprite;
	}

	static TattooList Tattoo(string name)
	{
		// The name serves as both the tattoo name and the sprite's name.
		return new TattooList { _tattooName = name, _tattooSprite = Blank(name) };
	}

	// A private serialized field, set as the Inspector would.
	static void Set(object target, string field, object value)
	{
		// GetField finds only instance fields the object's own type declares or can reach, so a
		// field private to a base class, or a renamed one, gives null, and SetValue on that throws
		// NullReferenceException during the build.
		target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
	}

	static void Wall(string name, Transform parent, Vector2 position, Vector2 size)
	{
		GameObject wall = Go(name, parent);
		// Tagged border with a non-trigger BoxCollider2D and no Rigidbody2D, so each wall is a
		// fixed collider.
		wall.tag = "border";
		wall.transform.localPosition = position;
		wall.AddComponent<BoxCollider2D>().size = size;
	}

	static GameObject Pickup(string name, string tag, float radius, bool magnetic)
	{
		GameObject pickup = Engine.Prefab(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animation));
		pickup.tag = tag;
		CircleCollider2D collider = pickup.GetComponent<CircleCollider2D>();
		collider.radius = radius;
		// Trigger colliders report contacts without a physical bounce.
		collider.isTrigger = true;
		if (magnetic)
			pickup.AddComponent<MagnetScript>();
		return pickup;
	}

	static GameObject Enemy()
	{
		// Like the ball, the enemy has drag 1, radius 0.5 and Arrow as child 0; Emoji, ForceBar
		// and the ID label follow as children 1 to 3.
		GameObject enemy = Engine.Prefab("Enemy", typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D));
		enemy.tag = "enemy";
		enemy.GetComponent<Rigidbody2D>().drag = 1;
		enemy.GetComponent<CircleCollider2D>().radius = 0.5f;
		Go("Arrow", enemy.transform).AddComponent<SpriteRenderer>();
		EnemyDecissionMaking decisions = enemy.AddComponent<EnemyDecissionMaking>();
		EnemyBehaviourController behaviour = enemy.AddComponent<EnemyBehaviourController>();
		behaviour._EnemyEmoji = Go("Emoji", enemy.transform);
		behaviour._EnemyEmoji.AddComponent<SpriteRenderer>();
		behaviour._ImageForceProgress = Img("ForceBar", enemy.transform);
		behaviour._TextID = Label("ID", enemy.transform);
		return enemy;
	}

	// Children 0 to 3: unlocked mark, selected mark, picture, locked mark.
	static GameObject ShopItem(string name, string locked)
	{
		// The children are created in the order the comment above lists, so indices 0 to 3 follow
		// from this sequence; Picture is an Image, and Locked is a Text holding the given label.
		GameObject item = Engine.Prefab(name, typeof(RectTransform), typeof(Image), typeof(Button));
		Ui("Unlocked", item.transform);
		Ui("Selected", item.transform);
		Img("Picture", item.transform);
		Label("Locked", item.transform, locked);
		return item;
	}
}

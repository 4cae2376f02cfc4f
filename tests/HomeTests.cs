/*
 * Drives the loading and home scenes through the same test engine and checks them: settings,
 * dialogs, billing, analytics and saved progress. Tests click buttons, type into fields and press
 * keys, then read labels, saved preferences and the engine's record of logs, sounds, messages and
 * platform calls. Restart runs the game again from its saved preferences, after an optional setup
 * action. Many tests use it to prove what survives a new run, and to set flags such as
 * NextConnectFails before startup. Purchases fail unless NextPurchaseSucceeds is set before the
 * click.
 */
using System.Linq;
using GameAnalyticsSDK;
using Heyzap;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Loading, the home screen and its dialogs, settings, purchases, analytics, saved progress and
/// the text link.
/// </summary>
public class HomeTests : GameTest
{
	static LocalPlayerPrefs Prefs => LocalPlayerPrefs._instance;
	static MainMenuUIManager Menu => MainMenuUIManager._instance;

	static string Label(string name) => Find<Text>(name).text;

	// The button is on screen and can be tapped.
	static bool Shown(string button) =>
		Object.FindObjectsOfType<Button>().Any(b => b.name == button && b.interactable && b.enabled);

	/// <summary>
	/// One second lets the panel swap finish, so the settings buttons can be clicked.
	/// </summary>
	static void OpenSettings()
	{
		Click("SettingsButton");
		Wait(1);
	}

	// A round that ends in death: the debug key D, then the game-over screen.
	static void DieInRound()
	{
		ClickAndLoad("PlayButton", "GAMEPLAY");
		Program.Key(KeyCode.D);
		// Two seconds is past the game-over delay, so the home button is up and can be clicked.
		Wait(2);
		Assert.True(Shown("HomeButton"));
	}

	[Fact]
	public void LoadingFillsTheBarFadesToBlackAndActivatesHome()
	{
		// The promotion call must be recorded exactly once at startup, and reloading LOADING must
		// not record it again.
		const string promo = "java: com.telbetor.promotion.Unity3d.Unity3dHelper.showPromotion";
		Assert.Single(Engine.Records, promo);
		SceneManager.LoadScene("LOADING");
		Engine.Frame();
		MainSceneLoader loader = Find<MainSceneLoader>("MainSceneLoader");
		Image bar = loader.loadingBar, fade = loader.panelImage;
		float lowest = 1, fill = 0;
		Color last = Color.clear;
		// At most 300 frames run while LOADING is the scene; each frame notes the lowest fill, the
		// last fill and the fade colour (clear while the fade is off).
		for (int i = 0; i < 300 && Scene == "LOADING"; i++)
		{
			lowest = System.Math.Min(lowest, bar.fillAmount);
			fill = bar.fillAmount;
			last = fade.enabled ? fade.color : Color.clear;
			Engine.Frame();
		}
		Assert.Equal("HOME", Scene);
		// The bar starts near empty and reaches at least 0.99 before the switch, which happens
		// behind a fully black fade.
		Assert.True(lowest < 0.1f && fill >= 0.99f, "bar " + lowest + " to " + fill);
		Assert.Equal(Color.black, last);
		Assert.Single(Engine.Records, promo);
	}

	[Fact]
	public void NameDialogSavesTheTypedNameAndShowsIt()
	{
		Assert.True(Shown("CloseNameButton"));
		// Submitting a name closes the dialog and shows the name at once; the name tag in gameplay
		// and the label after a restart show it as well.
		Assert.True(Program.Type("NameField", "Ann"));
		Assert.False(Shown("CloseNameButton"));
		Assert.Equal("Ann", Label("PlayerName"));
		Click("ChangeNameButton");
		Assert.True(Shown("CloseNameButton"));
		Click("CloseNameButton");
		Assert.False(Shown("CloseNameButton"));
		ClickAndLoad("PlayButton", "GAMEPLAY");
		Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "Name" && t.text == "Ann");
		Restart();
		Assert.Equal("Ann", Label("PlayerName"));
	}

	[Fact]
	public void HomeScreenShowsNameBestScoreCrystalsAndSelectedSkin()
	{
		// Set before the restart, so the home screen is built from these values.
		Prefs.Highscore = 12;
		Prefs.Crystals = 40;
		Prefs.SelectedTattoo = 2;
		Restart();
		Assert.Equal(Prefs.PlayerName, Label("PlayerName"));
		// A player who has not typed a name gets a name starting with "guest_".
		Assert.StartsWith("guest_", Label("PlayerName"));
		Assert.Equal("BEST: 12", Label("BestScore"));
		Assert.Equal("40", Label("Crystals"));
		Assert.Equal("Tattoo2", Find<Image>("SelectedSkin").sprite.name);
		Transform dot = Find<LogoDotRotation>("LogoDot").transform;
		float angle = dot.eulerAngles.z;
		Wait(0.1f);
		// The logo dot keeps turning: its angle changes within a tenth of a second.
		Assert.NotEqual(angle, dot.eulerAngles.z);
	}

	[Fact]
	public void SettingsTurnsThePanelsAndSwapsTheButtons()
	{
		Click("CloseNameButton");
		Click("SettingsButton");
		// The animators switch state as soon as the button is clicked; the buttons swap only after
		// the one-second transition, with each panel's rotation back at 0.
		Assert.Equal("ButtonDissapear", Find<Animator>("PlayButton").currentState);
		Assert.Equal("ButtonAppear", Find<Animator>("SoundButton").currentState);
		Wait(1);
		Assert.False(Shown("PlayButton"));
		Assert.True(Shown("SoundButton"));
		Assert.Equal(0, Menu.settingsPanel.transform.eulerAngles.z, 1);
		Click("CloseSettingsButton");
		Assert.Equal("ButtonDissapear", Find<Animator>("SoundButton").currentState);
		Assert.Equal("ButtonAppear", Find<Animator>("PlayButton").currentState);
		Wait(1);
		Assert.True(Shown("PlayButton"));
		Assert.False(Shown("SoundButton"));
		Assert.Equal(0, Menu.mainPanel.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void SoundAndVibrateTogglesFlipSaveAndSwitchIcons()
	{
		Click("CloseNameButton");
		OpenSettings();
		SoundsButtonStateChecker sound = Find<SoundsButtonStateChecker>("SoundButton");
		VibrateButtonStateChecker vibrate = Find<VibrateButtonStateChecker>("VibrateButton");
		Assert.True(sound.soundOn.activeSelf && !sound.soundOff.activeSelf);
		Click("SoundButton");
		Assert.True(!sound.soundOn.activeSelf && sound.soundOff.activeSelf);
		Engine.Records.Clear();
		Click("VibrateButton");
		Assert.True(!vibrate.vibOn.activeSelf && vibrate.vibOff.activeSelf);
		Assert.True(Recorded("vibrate: "));
		// Both switches are saved as false; turning vibration off still gives one vibration.
		Assert.False(PlayerPrefsElite.GetBoolean("sounds"));
		Assert.False(PlayerPrefsElite.GetBoolean("vibrate"));
		Click("CloseSettingsButton");
		Wait(1);
		ClickAndLoad("PlayButton", "GAMEPLAY");
		// A win with G would play sounds, so none recorded shows that sound stays off in gameplay.
		Program.Key(KeyCode.G);
		Wait(2);
		Assert.DoesNotContain(Engine.Records, r => r.StartsWith("sound:"));

		// After a restart the icons follow the saved settings, without vibrating.
		Restart();
		Engine.Records.Clear();
		OpenSettings();
		vibrate = Find<VibrateButtonStateChecker>("VibrateButton");
		Assert.True(!vibrate.vibOn.activeSelf && vibrate.vibOff.activeSelf);
		// Restoring the icon from the saved setting at startup does not vibrate.
		Assert.False(Recorded("vibrate: "));
	}

	[Fact]
	public void HowToPlayOpensClosesAndTheBackKeyClosesItThenQuits()
	{
		Click("CloseNameButton");
		Click("HowToPlayButton");
		Assert.StartsWith("Hold to charge", Label("HowToPlayText"));
		Click("CloseHowToPlayButton");
		Assert.False(Shown("CloseHowToPlayButton"));
		Click("HowToPlayButton");
		// The first Escape only closes the dialog; a second Escape with nothing open asks to quit.
		Program.Key(KeyCode.Escape);
		Assert.False(Shown("CloseHowToPlayButton"));
		Assert.False(Engine.QuitRequested);
		Program.Key(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void RateUsLeaderboardsAndTheGooglePlayConnection()
	{
		// By default the startup sign-in succeeds and the leaderboard lookup logs its message.
		Assert.True(Recorded("log: Connected!"));
		Assert.True(Recorded("log: Leader boards loaded best_score not found in leader boards list"));
		Click("CloseNameButton");
		Click("RateUsButton");
		Assert.True(Recorded("url: https://play.google.com/store/apps/details?id=com.telbetor.chargiogame"));
		Click("LeaderboardsButton");
		Assert.True(Recorded("leaderboard: leaderboards shown"));
		// The flag is set before the game starts again, so this run's sign-in fails and shows the
		// error instead of logging Connected.
		Restart(() => GooglePlayConnection.NextConnectFails = true);
		Assert.True(Recorded("message: Google Play Services / Player authentication failed."));
		Assert.False(Recorded("log: Connected!"));
	}

	[Fact]
	public void RemoveAdsFailsUnpaidAndWhenPaidSavesAdsRemovedAndHidesTheBanner()
	{
		Click("CloseNameButton");
		DieInRound();
		// After a death in a round with ads still on, a banner is showing.
		Assert.True(HZBannerAd.IsShowing);
		ClickAndLoad("HomeButton", "HOME");
		OpenSettings();
		// The first purchase fails because NextPurchaseSucceeds is not set yet; once it is, the
		// purchase saves AdsRemoved and hides the banner.
		Click("NoAdsButton");
		Assert.True(Recorded("message: Product Purchase Failed / Transaction Cancelled."));
		Assert.False(Prefs.AdsRemoved);
		AndroidInAppPurchaseManager.NextPurchaseSucceeds = true;
		Click("NoAdsButton");
		Assert.True(Recorded("message: Remove Ads / Remove Ads Purchased!"));
		Assert.False(HZBannerAd.IsShowing);
		Restart();
		Assert.True(Prefs.AdsRemoved);
	}

	[Fact]
	public void AnalyticsReceiveButtonClicksChallengeSolvedAndGameEnd()
	{
		Click("CloseNameButton");
		ClickAndLoad("PlayButton", "GAMEPLAY");
		Program.Key(KeyCode.G); // 250 dots: challenge 1 (10 dots) solved, first place wins
		Wait(2);
		// The share button on the end screen is clicked before the event list is read.
		Click("ShareButton");
		Assert.Contains("design v1:game_end:score 250", GameAnalytics.Events);
		Assert.Contains("design v1:game_end:leaderboard 1", GameAnalytics.Events);
		Assert.Contains("progression Complete Challenge_progress", GameAnalytics.Events);
		Assert.Contains("design v1:challenge_01:complete", GameAnalytics.Events);
		Assert.Contains("design v1:button:share", GameAnalytics.Events);
	}

	[Fact]
	public void SavedProgressSurvivesARestart()
	{
		Prefs.PlayerName = "Ann";
		Prefs.Highscore = 12;
		Prefs.Crystals = 40;
		Prefs.DeathCounter = 2;
		Prefs.Sounds = false;
		Prefs.Vibrate = false;
		Prefs.CrystalBonusValue = 30;
		Prefs.UnlockSpecificEmoji(1);
		Prefs.SelectedTattoo = 1;
		Prefs.FBEmojiUnlocked = true;
		Prefs.InstagramEmojiUnlocked = true;
		Prefs.AllEmojisUnlocked = true;
		Prefs.AdsRemoved = true;
		Prefs.CurrentChallengeId = 3;
		Prefs.CurrentChallengeCount = 2;
		Prefs.CurrentChallengeRowCount = 1;
		Restart();
		// Session reads the stored session count from before this run, which was 1 after the first
		// run.
		Assert.Equal(("Ann", 12, 40, 2, 1, 1), (Prefs.PlayerName, Prefs.Highscore, Prefs.Crystals, Prefs.DeathCounter, Prefs.TotalDeaths, Prefs.Session));
		Assert.Equal((false, false, 30), (Prefs.Sounds, Prefs.Vibrate, Prefs.CrystalBonusValue));
		// Only index 1 is unlocked, so only that tattoo shows as unlocked.
		Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, Prefs.UnlockedEmojis);
		Assert.True(TattooManager._instance._tattoosList[1]._unlockStatus);
		Assert.Equal(1, Prefs.SelectedTattoo);
		Assert.True(Prefs.FBEmojiUnlocked && Prefs.InstagramEmojiUnlocked && Prefs.AllEmojisUnlocked && Prefs.AdsRemoved);
		Assert.Equal((3, 2, 1), (Prefs.CurrentChallengeId, Prefs.CurrentChallengeCount, Prefs.CurrentChallengeRowCount));
	}

	[Fact]
	public void TermsLinkLogsTheClick()
	{
		Engine.Records.Clear();
		Assert.True(Program.Click("terms"));
		// Clicking the terms link writes exactly one log line.
		Assert.Equal(new[] { "log: Click on the terms" }, Engine.Records.Where(r => r.StartsWith("log:")));
	}

	// ---- rules ----

	[Fact]
	public void AnEmptyNameEntryKeepsTheOldName()
	{
		Program.Type("NameField", "Ann");
		Click("ChangeNameButton");
		// Submitting an empty name closes the dialog but keeps "Ann", both on screen and in the
		// saved preferences.
		Assert.True(Program.Type("NameField", ""));
		Assert.False(Shown("CloseNameButton"));
		Assert.Equal("Ann", Label("PlayerName"));
		Restart();
		Assert.Equal("Ann", Prefs.PlayerName);
	}

	[Fact]
	public void UnpaidBillingLeavesAdsAndTheBannerOn()
	{
		Click("CloseNameButton");
		DieInRound();
		ClickAndLoad("HomeButton", "HOME");
		OpenSettings();
		Click("RestorePurchaseButton");
		Click("NoAdsButton");
		// Restore and buy both fail, and each shows its own failure message.
		Assert.Equal(2, Engine.Records.Count(r => r == "message: Product Purchase Failed / Transaction Cancelled."));
		Assert.True(HZBannerAd.IsShowing);
		Restart();
		Assert.False(Prefs.AdsRemoved);
		DieInRound();
		Assert.Equal("Ads Removed: False", Label("AdsRemoved"));
		Assert.True(HZBannerAd.IsShowing);
	}

	[Fact]
	public void TheIosPurchaseReportsAFailedTransaction()
	{
		// Called with no scene interaction; the purchase reports a failed transaction and ads stay
		// on.
		IAP_MANAGER.buyItem(IAP_MANAGER.REMOVE_ADS);
		Assert.True(Recorded("message: Transaction failed / Payment canceled"));
		Assert.False(Prefs.AdsRemoved);
	}

	[Fact]
	public void SessionsCountOncePerRun()
	{
		// On the first run Session is 0 and the stored count has become 1; with 4 stored, Session
		// is 4 and the store becomes 5.
		Assert.Equal(0, Prefs.Session);
		Assert.Equal(1, PlayerPrefsElite.GetInt("sessions"));
		Restart(() => PlayerPrefsElite.SetInt("sessions", 4));
		Assert.Equal(4, Prefs.Session);
		Assert.Equal(5, PlayerPrefsElite.GetInt("sessions"));
		// The name dialog is not shown on this later run.
		Assert.False(Shown("CloseNameButton"));
		ClickAndLoad("ShopButton", "SHOP");
		ClickAndLoad("CloseShopButton", "HOME");
		// Going to the shop and back counts no new session.
		Assert.Equal(4, Prefs.Session);
		Assert.Equal(5, PlayerPrefsElite.GetInt("sessions"));
	}

	[Fact]
	public void SettingsPanelsAreDeactivatedOnlyWhenTheirTweensEnd()
	{
		Click("CloseNameButton");
		Click("SettingsButton");
		Wait(0.3f);
		// 0.3 seconds into the turn the old panel is still active; by 0.5 seconds it has been
		// turned off.
		Assert.True(Menu.mainPanel.activeSelf);
		Wait(0.2f);
		Assert.False(Menu.mainPanel.activeSelf);
		Click("CloseSettingsButton");
		Wait(0.3f);
		Assert.True(Menu.settingsPanel.activeSelf);
		Wait(0.2f);
		Assert.False(Menu.settingsPanel.activeSelf);
		Assert.True(Menu.mainPanel.activeSelf);
	}

	[Fact]
	public void TheUnlockedSkinsArrayGrowsWhenTattoosAreAdded()
	{
		PlayerPrefsElite.SetIntArray("unlockedEmojis", new[] { 1, 0, 1 }); // saved when there were three
		Restart();
		// An array saved with three entries is padded with zeros to six and written back, keeping
		// the old values, without any exception being recorded.
		Assert.Equal(new[] { 1, 0, 1, 0, 0, 0 }, Prefs.UnlockedEmojis);
		Assert.True(TattooManager._instance._tattoosList[2]._unlockStatus);
		Assert.Equal(6, PlayerPrefsElite.GetIntArray("unlockedEmojis").Length);
		Assert.DoesNotContain(Engine.Records, r => r.StartsWith("exception"));
	}
}

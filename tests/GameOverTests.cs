/*
 * Plays the game through its scenes and checks the game-over screen, its one offer, the
 * challenges, the shop, the back key and ad results. Each fact starts a round with Play, steers it
 * by moving the ball onto pickups or rivals and by debug keys, and ends it with Die, which also
 * demands the game-over panel. Checks read buttons, labels and objects by name, saved progress
 * through LocalPlayerPrefs, and the engine's text records of ads, links, shares and analytics.
 * Saved values are set on HOME before Play, and Engine.Records is cleared where a check must cover
 * only the next death.
 */
using System;
using System.Linq;
using SA.Common.Models;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Game over and its offers and choices, challenges, the shop, the back key and the ads' results.
/// </summary>
public class GameOverTests : GameTest
{
	static LocalPlayerPrefs Saved => LocalPlayerPrefs._instance;
	static GameObject Ball => PlayerController._instance.gameObject;

	/// <summary>
	/// A button with that name that exists but is disabled or not interactable counts as not shown,
	/// so offers switched off that way read as hidden.
	/// </summary>
	static bool Shown(string button) => Object.FindObjectsOfType<Button>().Any(b => b.name == button && b.interactable && b.enabled);
	static bool Active(string name) => GameObject.Find(name) != null;
	static string Label(string name) => Find<Text>(name).text;
	static int Score => ScoreManager._instance._GetCurrentScore();

	static void Play() => ClickAndLoad("PlayButton", "GAMEPLAY");

	/// <summary>
	/// Takes the big replay button when it is shown, else the small one.
	/// </summary>
	static void Replay() => ClickAndLoad(Shown("ReplayButton") ? "ReplayButton" : "ReplaySmallButton", "GAMEPLAY");

	// The debug key D kills the ball; the game-over screen comes GAME_OVER_DELAY_TIME later.
	static void Die()
	{
		Program.Key(KeyCode.D);
		// The wait must outlast that delay, or the panel assert below fails.
		Wait(1.5f);
		Assert.True(Active("GameOverPanel"), "no game-over screen");
	}

	// A high score is offered a revive first; the challenge is checked after "no thanks".
	static void DieAndDecline()
	{
		Die();
		if (Shown("NoThanksButton"))
			Click("NoThanksButton");
	}

	// Moves the ball onto the nearest pickup of that tag, n times.
	static void Eat(int n, string tag = "collectible_dot")
	{
		for (int i = 0; i < n; i++)
		{
			Vector3 at = Ball.transform.position;
			// Nearest by squared distance; First throws once no collider with that tag is left.
			Transform pickup = Object.FindObjectsOfType<Collider2D>().Where(c => c.CompareTag(tag))
				.OrderBy(c => (c.transform.position - at).sqrMagnitude).First().transform;
			Ball.transform.position = pickup.position;
			// Lets frames run so the ball can take the pickup before the next nearest search.
			Wait(0.05f);
		}
	}

	// Grows the ball past the smallest rival (debug key space) and moves it onto that rival.
	static void EatSmallestRival()
	{
		Transform rival = Object.FindObjectsOfType<EnemyBehaviourController>().OrderBy(e => e.transform.localScale.x).First().transform;
		// Presses stop once the ball's x scale is no smaller than the rival's, or after 50
		// presses, so the loop ends even if growth stalls.
		for (int i = 0; i < 50 && Ball.transform.localScale.x < rival.localScale.x; i++)
			Program.Key(KeyCode.Space);
		Ball.transform.position = rival.position;
		Wait(0.1f);
	}

	// The host pauses and resumes the app, as a full-screen ad does.
	static void PauseAndResume(MonoBehaviour screen)
	{
		// OnApplicationPause is private, so it is found by reflection; a screen type without it
		// gives null here, and the Invoke below then throws.
		var pause = screen.GetType().GetMethod("OnApplicationPause", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
		pause.Invoke(screen, new object[] { true });
		pause.Invoke(screen, new object[] { false });
	}

	// Sets saved progress on HOME, as a previous run would have left it.
	void SavedProgress(Action<LocalPlayerPrefs> set)
	{
		// Values must be set before Play starts the round that reads them.
		Assert.Equal("HOME", Scene);
		set(Saved);
	}

	// ---- job 15: game over ----

	[Fact]
	public void GameOverShowsScoreAndBestScoreAndSubmitsIt()
	{
		Play();
		Eat(3);
		Die();
		Assert.Equal("GAME OVER", Label("GameOverTitle"));
		Assert.Equal("3", Label("CurrentScore"));
		Assert.Equal("3", Label("BestScore"));
		// Three dots give the score of 3, and as the first score it is also the saved best.
		Assert.Equal(3, Saved.Highscore);
		Assert.True(Recorded("leaderboard: submitted 3 to best_score, best 3"));
		Assert.True(Recorded("banner: shown at bottom"));
		Assert.True(Shown("ReplayButton"));

		Replay();
		Eat(1);
		// Cleared here so the check below sees only what the second game over records.
		Engine.Records.Clear();
		Die();
		Assert.Equal("1", Label("CurrentScore"));
		Assert.Equal("3", Label("BestScore"));
		Assert.DoesNotContain(Engine.Records, r => r.StartsWith("banner"));
		// The best of 3 is still saved after the restart, not the last round's 1.
		Restart();
		Assert.Equal(3, Saved.Highscore);
	}

	// ---- job 16: game-over choices ----

	[Fact]
	public void ReviveBringsTheBallBackAndTakesBackTheDeath()
	{
		Play();
		Eat(5);
		// Moved off the origin so the position check after the revive proves the ball was put
		// back.
		Ball.transform.position = new Vector3(10, 10, 0);
		Die();
		Assert.Equal(1, GameManager.deathCount);
		Click("ReviveButton");
		Assert.True(Recorded("ad: rewarded video"));
		Wait(0.1f);
		Assert.False(Active("GameOverPanel"));
		Assert.True(Ball.activeInHierarchy);
		Assert.Equal(Vector3.zero, Ball.transform.position);
		// The collider stays off right after the revive and is on again after Wait(4).
		Assert.False(Ball.GetComponent<Collider2D>().enabled);
		Assert.Equal(0, GameManager.deathCount);
		Assert.True(GameManager._instance._gameRunning);
		Assert.True(Active("ScorePanel"));
		Assert.Equal(5, Score);
		SpriteRenderer emoji = PlayerController._instance.playerEmoji.GetComponent<SpriteRenderer>();
		bool blinked = false;
		// Engine.Frame runs after each check, so 30 frames are sampled; one frame with the emoji's
		// alpha at exactly 0 counts as a blink.
		for (int frame = 0; frame < 30; frame++, Engine.Frame())
			blinked |= emoji.color.a == 0;
		Assert.True(blinked);
		Wait(4);
		Assert.True(Ball.GetComponent<Collider2D>().enabled);

		// Once a round: the next death offers no revive.
		Die();
		Assert.False(Shown("ReviveButton"));
		Assert.True(Shown("ReplayButton"));
		Assert.Equal(1, GameManager.deathCount);
	}

	[Fact]
	public void ReviveOfferRunsOutIntoNoThanks()
	{
		Play();
		Eat(5);
		Die();
		Assert.True(Shown("ReviveButton") && Shown("NoThanksButton"));
		Assert.False(Shown("ReplayButton"));
		// 5.5 s lets the revive offer run out without a click, and the analytics below record it
		// as no thanks.
		Wait(5.5f);
		Assert.False(Shown("ReviveButton") || Shown("NoThanksButton"));
		Assert.True(Shown("ReplayButton"));
		Assert.True(Recorded("analytics: design v1:button:no_thanks"));

		// Once a round, not once a run.
		Replay();
		Eat(5);
		Die();
		Assert.True(Shown("ReviveButton"));
	}

	[Fact]
	public void UnlockTattooSpendsThePriceAndPlaysWithTheNewSkin()
	{
		// 100 crystals buy one tattoo and leave 0, as the asserts below show.
		SavedProgress(p => p.Crystals = 100);
		Play();
		Die();
		Assert.True(Shown("UnlockTattooButton"));
		Click("UnlockTattooButton");
		int skin = Saved.LastEmojiUnlocked;
		Assert.Equal(1, Saved.UnlockedEmojis.Sum());
		Assert.Equal(1, Saved.UnlockedEmojis[skin]);
		Assert.Equal(0, Saved.Crystals);
		Assert.Equal("0", Label("CrystalsText"));
		Assert.Same(TattooManager._instance._tattoosList[skin]._tattooSprite, Find<Image>("NewEmoji").sprite);

		ClickAndLoad("PlayWithNewButton", "GAMEPLAY");
		Assert.Equal(skin, Saved.SelectedTattoo);
		Assert.Same(TattooManager._instance._tattoosList[skin]._tattooSprite, PlayerController._instance.playerEmoji.GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void UnlockTattooWithOnlyUnlistedSlotsLockedUnlocksNothing()
	{
		PlayerPrefsElite.SetIntArray("unlockedEmojis", new[] { 1, 1, 1, 1, 1, 1, 0 }); // saved when there were seven
		Restart();
		SavedProgress(p => p.Crystals = 100);
		Play();
		Die();
		// Click runs on a pool thread and the test waits at most 5000 ms, so an unlock that never
		// returns fails the assert instead of stalling the run.
		Assert.True(System.Threading.Tasks.Task.Run(() => Click("UnlockTattooButton")).Wait(5000), "the unlock never ends");
		// The locked seventh slot is not a listed skin, so the save counts as all unlocked.
		Assert.True(Saved.AllEmojisUnlocked);
	}

	[Fact]
	public void ReplayHomeAndShopLeaveTheGameOverScreen()
	{
		Play();
		Eat(2);
		Die();
		Replay();
		Assert.False(Active("GameOverPanel"));
		Assert.Equal(0, Score);
		Assert.True(GameManager._instance._gameRunning);

		Die();
		// The pools hold objects before Home and none after it, and no dot is left in the scene.
		Assert.NotEmpty(ObjectPooling.instance.pools[0].objects);
		Click("HomeButton");
		Assert.All(ObjectPooling.instance.pools, pool => Assert.Empty(pool.objects));
		Assert.DoesNotContain(Object.FindObjectsOfType<Collider2D>(), c => c.CompareTag("collectible_dot"));
		Wait(1);
		Assert.Equal("HOME", Scene);

		Play();
		Die();
		ClickAndLoad("ShopButton", "SHOP");
	}

	[Fact]
	public void ShareAndLikeOpenTheirPages()
	{
		Play();
		Eat(2);
		Die();
		Click("ShareButton");
		// The share text carries the score of 2; one record has the App Store link and an image,
		// the other a title and the Google Play link.
		Assert.True(Recorded("share: OMG! I scored 2 points in #CHARG.IO! Can you beat my score? https://itunes.apple.com/app/charg-io/id0000000000 (with image)"));
		Assert.True(Recorded("share: Charg.io / OMG! I scored 2 points in #CHARG.IO! Can you beat my score? https://play.google.com/store/apps/details?id=com.example.chargiogame"));

		Click("LikeFacebookButton");
		// Each like opens the app link first and the web page only about a second later, which
		// Wait(1.1f) covers.
		Assert.True(Recorded("url: fb://page/100000000000000"));
		Assert.False(Recorded("url: http://www.facebook.com/sampleplaystudio"));
		Wait(1.1f);
		Assert.True(Recorded("url: http://www.facebook.com/sampleplaystudio"));
		Click("LikeTwitterButton");
		Click("LikeInstagramButton");
		Wait(1.1f);
		Assert.True(Recorded("url: twitter:///user?screen_name=sampleplaystudio"));
		Assert.True(Recorded("url: https://twitter.com/sampleplaystudio"));
		Assert.True(Recorded("url: instagram://user?username=sampleplaystudio"));
		Assert.True(Recorded("url: https://www.instagram.com/sampleplaystudio"));
	}

	[Fact]
	public void PostResultPaysTheShareRewardForAHighScore()
	{
		Play();
		Eat(5);
		Die();
		// A post result with no error after a score of 5 pays 10 crystals and shows them on
		// RewardText.
		IOSSocialManager.RaiseFacebookPostResult(new Result());
		Assert.Equal(10, Saved.Crystals);
		Assert.Equal("+ 10", Label("RewardText"));
		Assert.False(Shown("ReplayButton"));

		// A result built with an Error shows a failure message and pays nothing more.
		IOSSocialManager.RaiseTwitterPostResult(new Result(new Error(1, "x")));
		Assert.True(Recorded("message: Post on Twitter / Post Failed :("));
		Assert.Equal(10, Saved.Crystals);
	}

	[Fact]
	public void PostResultPaysNothingForALowScore()
	{
		Play();
		// Four points stay below the bar that five cleared in the fact above, so the post pays
		// nothing and replay is offered.
		Eat(4);
		Die();
		IOSSocialManager.RaiseInstagramPostResult(new Result());
		Assert.Equal(0, Saved.Crystals);
		Assert.True(Shown("ReplayButton"));
	}

	// ---- job 15 rules: the one offer, by priority ----

	[Fact]
	public void OffersFollowTheirPriority()
	{
		// 100 crystals cover a tattoo at death 1 and become 120 after the video at death 4; the
		// death count that picks the interstitial starts at 0 with this process.
		SavedProgress(p => { p.TotalDeaths = 10; p.Crystals = 100; });
		Play();
		Die(); // death 1: the crystals cover a tattoo
		Assert.True(Shown("UnlockTattooButton"));
		Assert.False(Shown("ReplayButton"));
		Replay();
		Die(); // death 2
		Replay();
		Eat(5);
		Engine.Records.Clear();
		Die(); // death 3, high score: revive beats the interstitial and the tattoo
		Assert.True(Shown("ReviveButton"));
		Assert.False(Shown("UnlockTattooButton"));
		Assert.False(Recorded("ad: interstitial"));
		Assert.Equal(3, GameManager.deathCount);
		Click("NoThanksButton");
		Replay();
		Die(); // death 4: rewarded video beats the tattoo
		// The +20 is announced before watching; watching pays it and restarts the death count at
		// 0.
		Assert.Equal("+20", Label("VideoRewardText"));
		Assert.False(Shown("UnlockTattooButton") || Shown("GiftButton"));
		Click("VideoRewardButton");
		Wait(0.1f);
		Assert.Equal("+ 20", Label("RewardText"));
		Assert.Equal(120, Saved.Crystals);
		Assert.Equal(0, GameManager.deathCount);
		Replay();
		Die(); // death 5 of this process, 15 in all: the gift beats the tattoo
		Assert.False(Shown("UnlockTattooButton"));
		Click("GiftButton");
		Assert.Equal("+ 40", Label("RewardText"));
		Replay();
		Die();
		Replay();
		Engine.Records.Clear();
		Die(); // third death since the video: interstitial, count restarts, tattoo offered
		Assert.True(Recorded("ad: interstitial"));
		Assert.Equal(0, GameManager.deathCount);
		Assert.True(Shown("UnlockTattooButton"));
	}

	[Fact]
	public void PlainDeathOffersOnlyReplay()
	{
		Play();
		Die();
		Assert.True(Shown("ReplayButton"));
		Assert.False(Shown("VideoRewardButton") || Shown("ReviveButton") || Shown("GiftButton") || Shown("UnlockTattooButton"));
	}

	[Fact]
	public void GiftDueWithAHighScoreOffersReviveAndNoThanksLeavesTheGift()
	{
		// With two saved deaths a gift is due at this death, but the score of 5 puts the revive
		// first.
		SavedProgress(p => p.TotalDeaths = 2);
		Play();
		Eat(5);
		Die();
		Assert.True(Shown("ReviveButton") && Shown("NoThanksButton"));
		Click("NoThanksButton");
		Assert.False(Shown("ReviveButton"));
		Assert.True(Shown("GiftButton"));
		Click("GiftButton");
		Assert.Equal("+ 50", Label("RewardText"));
	}

	[Fact]
	public void GiftComesAtTheInitialRoundCountThenShrinksToItsMinimum()
	{
		// Three rounds, each seeded on HOME: 0 + 50 = 50 crystals, then 50 + 15 = 65 with a bonus
		// value of 25 at four deaths, then 65 + 10 = 75 at nine deaths.
		SavedProgress(p => p.TotalDeaths = 2);
		Play();
		Die();
		Assert.True(Shown("GiftButton"));
		Click("GiftButton");
		Assert.Equal("+ 50", Label("RewardText"));
		Assert.Equal(50, Saved.Crystals);

		ClickAndLoad("HomeButton", "HOME");
		SavedProgress(p => { p.TotalDeaths = 4; p.CrystalBonusValue = 25; });
		Play();
		Die();
		Click("GiftButton");
		Assert.Equal("+ 15", Label("RewardText"));
		Assert.Equal(65, Saved.Crystals);

		ClickAndLoad("HomeButton", "HOME");
		SavedProgress(p => p.TotalDeaths = 9);
		Play();
		Die();
		Click("GiftButton");
		Assert.Equal("+ 10", Label("RewardText"));
		Assert.Equal(75, Saved.Crystals);
	}

	[Fact]
	public void AdsRemovedSkipTheBannerAndInterstitialButTheCountRestarts()
	{
		// With ads removed, three deaths from a saved 10 still restart the death count, though no
		// banner or interstitial is recorded.
		SavedProgress(p => { p.TotalDeaths = 10; p.AdsRemoved = true; });
		Play();
		for (int death = 1; death <= 3; death++)
		{
			Die();
			Replay();
		}
		Assert.DoesNotContain(Engine.Records, r => r.StartsWith("banner") || r == "ad: interstitial");
		Assert.Equal(0, GameManager.deathCount);
	}

	// ---- job 17: challenges ----

	[Fact]
	public void EatingTenDotsCompletesTheFirstChallenge()
	{
		Play();
		Eat(9);
		Assert.NotEqual("Challenge 1 complete!", Label("ChallengeTitle"));
		Eat(1);
		Assert.Equal("Challenge 1 complete!", Label("ChallengeTitle"));
		Assert.Equal("Eat 10 dots in a round", Label("ChallengeDescription"));
		Die();
		// Ten dots also bring a revive offer, so the challenge stays at 1 until NoThanksButton
		// closes the screen; then the id becomes 2 and survives a restart.
		Assert.Equal(1, Saved.CurrentChallengeId);
		Click("NoThanksButton");
		Assert.True(Active("ChallengesPanel"));
		Assert.Equal(2, Saved.CurrentChallengeId);
		Assert.Contains("progression Complete Challenge_progress", GameAnalyticsSDK.GameAnalytics.Events);
		Assert.Contains("design v1:challenge_01:complete", GameAnalyticsSDK.GameAnalytics.Events);
		Restart();
		Assert.Equal(2, Saved.CurrentChallengeId);
	}

	[Fact]
	public void StepChallengeCountsOneRoundAtATimeUntilDone()
	{
		SavedProgress(p => p.CurrentChallengeId = 2);
		Play();
		// Three crystals make the round count; the title shows the current round before the death
		// saves it.
		Eat(3, "collectible_crystal");
		Assert.Equal("Challenge 2: 1/3 complete!", Label("ChallengeTitle"));
		Die();
		Assert.Equal(1, Saved.CurrentChallengeCount);
		Replay();
		Eat(1, "collectible_crystal");
		Die(); // too few crystals: the round does not count
		Assert.Equal(1, Saved.CurrentChallengeCount);
		Replay();
		Eat(2, "collectible_crystal");
		Assert.Equal("Challenge 2: 2/3 complete!", Label("ChallengeTitle"));
		Die();
		Replay();
		Eat(2, "collectible_crystal");
		Assert.Equal("Challenge 2 complete!", Label("ChallengeTitle"));
		Die();
		Assert.Equal(3, Saved.CurrentChallengeId);
		Assert.Equal(0, Saved.CurrentChallengeCount);
		Assert.Contains("design v1:challenge_02:complete", GameAnalyticsSDK.GameAnalytics.Events);
	}

	[Fact]
	public void RowChallengeBreaksOnARoundWithoutAKill()
	{
		SavedProgress(p => p.CurrentChallengeId = 3);
		Play();
		// One kill in the round gives the first of the two rounds in a row.
		EatSmallestRival();
		Assert.Equal(1, ScoreManager._instance._GetCurrentEnemies());
		Assert.Equal("Challenge 3: 1/2 complete!", Label("ChallengeTitle"));
		Die();
		Assert.Equal(1, Saved.CurrentChallengeRowCount);
		Replay();
		Die();
		Assert.Equal(0, Saved.CurrentChallengeRowCount);
		Replay();
		EatSmallestRival();
		Assert.Equal("Challenge 3: 1/2 complete!", Label("ChallengeTitle"));
		Die();
		Replay();
		EatSmallestRival();
		Assert.Equal("Challenge 3 complete!", Label("ChallengeTitle"));
		Die();
		Assert.Equal(4, Saved.CurrentChallengeId);
		Assert.Equal(0, Saved.CurrentChallengeRowCount);
	}

	[Fact]
	public void PlaceChallengeNeedsATopPlaceAtGameOver()
	{
		SavedProgress(p => p.CurrentChallengeId = 4);
		Play();
		Die();
		Assert.Equal(4, Saved.CurrentChallengeId);
		Replay();
		GameObject[] dots = DotSpawner._instance._spawnedPos.Where(g => g.CompareTag("collectible_dot")).ToArray();
		// Cycles the round's dots onto the ball one frame at a time until the player's board place
		// is 3 or better, with a cap of 1000 frames.
		for (int i = 0; i < 1000 && ScoreBoard._instance.playerPosition > 3; i++)
		{
			dots[i % dots.Length].transform.position = Ball.transform.position;
			Engine.Frame();
		}
		DieAndDecline();
		Assert.Equal(5, Saved.CurrentChallengeId);
	}

	[Fact]
	public void RangeChallengeFailsOverItsMax()
	{
		SavedProgress(p => p.CurrentChallengeId = 5);
		Play();
		// 41 points are over the challenge's max: the title stays empty and the id stays 5, while
		// a round of 20 passes and moves it to 6.
		Eat(41);
		Assert.Equal(41, Score);
		Assert.Equal("", Label("ChallengeTitle"));
		DieAndDecline();
		Assert.Equal(5, Saved.CurrentChallengeId);
		Replay();
		Eat(20);
		DieAndDecline();
		Assert.Equal(6, Saved.CurrentChallengeId);
	}

	// ---- job 18: shop ----

	static Transform Item(string name) => GameObject.Find("Content").transform.Cast<Transform>().First(t => t.name == name);
	/// <summary>
	/// Looks for the mark among the item's direct children; activeSelf reads the mark's own flag,
	/// not whether its parents are active.
	/// </summary>
	static bool Marked(string item, string mark) => Item(item).Cast<Transform>().First(t => t.name == mark).gameObject.activeSelf;

	[Fact]
	public void ShopListsTheSkinsAndSelectsAnUnlockedOne()
	{
		SavedProgress(p => p.UnlockSpecificEmoji(4));
		ClickAndLoad("ShopButton", "SHOP");
		// Nine skins from -3 to 5 in order, then three empty slots.
		Assert.Equal(new[] { "-3", "-2", "-1", "0", "1", "2", "3", "4", "5", "empty 0", "empty 1", "empty 2" },
			GameObject.Find("Content").transform.Cast<Transform>().Select(t => t.name));
		Assert.True(Marked("-3", "Selected"));
		Assert.True(Marked("4", "Unlocked") && Marked("3", "Locked"));
		Click("4");
		Assert.Equal(4, Saved.SelectedTattoo);
		Assert.True(Marked("4", "Selected"));
		Assert.False(Marked("-3", "Selected"));
		Assert.Equal(0, Saved.Crystals);
		ClickAndLoad("CloseShopButton", "HOME");
		Restart();
		Assert.Equal(4, Saved.SelectedTattoo);
		ClickAndLoad("ShopButton", "SHOP");
		ClickAndLoad("PlayButton", "GAMEPLAY");
		Assert.True(GameManager._instance._gameRunning);
	}

	[Fact]
	public void ShopBuysALockedSkinOnlyWhenCrystalsCoverThePrice()
	{
		// 150 crystals buy skin 2 and leave 50, which is not enough for skin 3 below.
		SavedProgress(p => p.Crystals = 150);
		ClickAndLoad("ShopButton", "SHOP");
		Click("2");
		Assert.True(Recorded("particles: UnlockParticle"));
		Assert.Equal(50, Saved.Crystals);
		Assert.Equal("50", Label("Crystals"));
		Assert.Equal(2, Saved.SelectedTattoo);
		Assert.True(Marked("2", "Unlocked") && !Marked("2", "Locked"));

		Click("3");
		// A skin the crystals do not cover fires the On trigger of MoreCrystalsPanel, hides the
		// shop's close and more-crystals buttons and changes nothing saved.
		Assert.Contains("On", Find<Animator>("MoreCrystalsPanel").triggers);
		Assert.False(Shown("CloseShopButton") || Shown("MoreCrystalsButton"));
		Assert.Equal(50, Saved.Crystals);
		Assert.Equal(2, Saved.SelectedTattoo);
		Assert.True(Marked("3", "Locked"));
		Click("CloseMoreCrystalsButton");
		Assert.True(Shown("CloseShopButton") && Shown("MoreCrystalsButton"));
	}

	[Fact]
	public void ShopUnlocksTheSocialSkinsByVisitingTheirPages()
	{
		ClickAndLoad("ShopButton", "SHOP");
		// The scroll view goes through one pause and resume before the social skins are clicked.
		PauseAndResume(Object.FindObjectsOfType<UIScrollView>().Single());
		Click("-2");
		Assert.True(Recorded("url: fb://page/100000000000000"));
		Wait(1.1f);
		// The web page follows the app link after about a second, and the skin is then unlocked
		// and selected.
		Assert.True(Recorded("url: http://www.facebook.com/samplestudio"));
		Assert.True(Saved.FBEmojiUnlocked);
		Assert.Equal(-2, Saved.SelectedTattoo);
		Assert.True(Marked("-2", "Selected") && !Marked("-2", "Locked"));
		Click("-1");
		Wait(1.1f);
		Assert.True(Recorded("url: instagram://user?username=samplestudio"));
		Assert.True(Recorded("url: https://www.instagram.com/samplestudio"));
		Assert.True(Saved.InstagramEmojiUnlocked);
		Assert.Equal(-1, Saved.SelectedTattoo);
	}

	// ---- job 19: back key ----

	static void Back()
	{
		// The wait leaves time for any scene change the key starts.
		Program.Key(KeyCode.Escape);
		Wait(1);
	}

	[Fact]
	public void BackKeyLeavesARoundOnlyWhenItIsOver()
	{
		Play();
		Back();
		Assert.Equal("GAMEPLAY", Scene);
		Assert.True(GameManager._instance._gameRunning);
		Die();
		Back();
		Assert.Equal("HOME", Scene);

		ClickAndLoad("ShopButton", "SHOP");
		Back();
		Assert.Equal("HOME", Scene);

		ClickAndLoad("ShopButton", "SHOP");
		ClickAndLoad("PlayButton", "GAMEPLAY");
		Die();
		Back();
		// A round started from the shop goes back to SHOP, not HOME.
		Assert.Equal("SHOP", Scene);
	}

	// ---- job 21: ads ----

	[Fact]
	public void AdsStartAndEachVideoEndReachesItsScreen()
	{
		Assert.True(Recorded("ad: Heyzap started for publisher publisher-id"));

		ClickAndLoad("ShopButton", "SHOP");
		Click("MoreCrystalsButton");
		// An incomplete video shows the network message and pays nothing.
		Heyzap.HZIncentivizedAd.NextResult = Heyzap.HZIncentivizedAd.Incomplete;
		Click("WatchVideoButton");
		Wait(0.1f);
		Assert.True(Recorded("message: Rewarded Video / Network connection failed."));
		Assert.True(Shown("PlayButton") && Shown("WatchVideoButton"));
		Assert.Equal(0, Saved.Crystals);

		Click("CloseMoreCrystalsButton");
		ClickAndLoad("CloseShopButton", "HOME");
		ClickAndLoad("ShopButton", "SHOP");
		Click("MoreCrystalsButton");
		// No result is set for this video, and it pays 5 crystals.
		Click("WatchVideoButton");
		Wait(0.1f);
		Assert.True(Recorded("particles: CrystalsParticle"));
		Assert.Equal(5, Saved.Crystals);
		Assert.Equal("5", Label("Crystals"));

		ClickAndLoad("PlayButton", "GAMEPLAY");
		Eat(5);
		Die();
		// A failed video on revive shows the error and falls back to replay, with the ball still
		// inactive and the death still counted.
		Heyzap.HZIncentivizedAd.NextResult = Heyzap.HZIncentivizedAd.Failed;
		Click("ReviveButton");
		Wait(0.1f);
		Assert.True(Recorded("message: Rewarded Video / Sorry, something went wrong. Please check your internet connection."));
		Assert.True(Shown("ReplayButton"));
		Assert.False(Shown("NoThanksButton") || Shown("ReviveButton"));
		Assert.False(Ball.activeSelf);
		Assert.Equal(1, GameManager.deathCount);
	}
}

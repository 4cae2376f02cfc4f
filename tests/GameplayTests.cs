/*
 * Plays whole rounds of the GAMEPLAY scene through the test engine and checks what happens. Each
 * test gets into the scene with Play, or with the same two clicks plus some setup in between. It
 * then steers the ball with simulated touches, drags and debug keys, puts pickups and rivals next
 * to the ball, and moves time on with Frame or Wait. Finally it reads back the scene's objects,
 * its labels and the engine's recorded events. The static helpers read the game's singletons on
 * every access, so they only work once the gameplay scene has loaded, and they pick up fresh
 * instances after a replay.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A round of GAMEPLAY: playing, the ball's controls, pickups, rivals, eating and being eaten, the
/// scoreboard, the debug overlay and keys, the screen fit, and the timed round and taps.
/// </summary>
public class GameplayTests : GameTest
{
	/// <summary>
	/// Re-read on every access, so after a replay it returns the new scene's ball and not the
	/// destroyed one.
	/// </summary>
	static PlayerController Ball => PlayerController._instance;
	static Rigidbody2D Body => Ball.GetComponent<Rigidbody2D>();
	/// <summary>
	/// Speed in world units per second, taken from the ball's Rigidbody2D velocity.
	/// </summary>
	static float Speed => Body.velocity.magnitude;
	static GlobalConstantManager Constants => GlobalConstantManager._instance;

	/// <summary>
	/// Most tests start here: the name dialog is closed first, then Play is clicked and the
	/// GAMEPLAY scene is waited for.
	/// </summary>
	static void Play()
	{
		Click("CloseNameButton");
		ClickAndLoad("PlayButton", "GAMEPLAY");
	}

	static string Shown(string name) => Find<Text>(name).text;

	// The score label, which shows once the ball is first launched.
	static string Score => UIManager._instance._textScore.text;

	/// <summary>
	/// Any object carrying an EnemyBehaviourController counts as a rival; each call searches again
	/// and returns a new array.
	/// </summary>
	static GameObject[] Rivals() => Object.FindObjectsOfType<EnemyBehaviourController>().Select(e => e.gameObject).ToArray();

	/// <summary>
	/// LINQ First throws if no rival has that name, so a renamed or missing rival fails the test at
	/// this point.
	/// </summary>
	static GameObject Rival(string name) => Rivals().First(r => r.name == name);

	// A pickup of that kind well away from the ball, so it is not caught before the test moves it.
	static GameObject Pickup(string tag) => DotSpawner._instance._spawnedPos
		.First(g => g.activeInHierarchy && g.CompareTag(tag) && Vector2.Distance(g.transform.position, Ball.transform.position) > 10);

	/// <summary>
	/// Positions are relative to the ball and y defaults to 0, so Put(go, 4) places go 4 units to
	/// its right and Put(go, 0) drops it right on the ball, which is how the tests make the ball
	/// collect a pickup.
	/// </summary>
	static void Put(GameObject go, float x, float y = 0) => go.transform.position = Ball.transform.position + new Vector3(x, y, 0);

	// The scoreboard's rows from top to bottom: place, name and colour.
	static (string Place, string Name, Color Color)[] Rows() => GameObject.Find("ScoreBoardPanel").transform.Cast<Transform>()
		.Select(e => (e.GetChild(0).GetComponent<Text>().text, e.GetChild(1).GetComponent<Text>().text, e.GetChild(1).GetComponent<Text>().color)).ToArray();

	/// <summary>
	/// The phase is seen by exactly one frame's update; callers then switch to Stationary or
	/// ClearTouch for the frames that follow.
	/// </summary>
	static void Touch(TouchPhase phase)
	{
		Engine.SetTouch(phase);
		Engine.Frame();
	}

	// The speed just after a launch with that force (a tenth of a second of drag taken off).
	static void AssertLaunchedWith(float force) => Assert.InRange(Speed, force * 0.02f * 0.85f, force * 0.02f * 0.95f);

	/// <summary>
	/// Heading in degrees from -180 to 180; for example, a velocity of (0, -1) gives -90, which the
	/// drag test expects for a launch straight down.
	/// </summary>
	static float Heading() => Mathf.Atan2(Body.velocity.y, Body.velocity.x) * 180 / Mathf.PI;

	// The signed turn from angle a to angle b, in degrees between -180 and 180.
	static float Turn(float a, float b) => ((b - a) % 360 + 540) % 360 - 180;

	/// <summary>
	/// The size of the shortest turn, so a wrap at ±180 doesn't count: for 170 and -170, (-340 %
	/// 360 + 540) % 360 - 180 gives 20, not 340.
	/// </summary>
	static float AngleBetween(float a, float b) => System.Math.Abs(Turn(a, b));

	// A field the inspector shows, read as the editor shows it.
	static object Inspect(Component c, string field) => c.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);

	/// <summary>
	/// Both the active panel and the title must match, so a loss ("GAME OVER") and a win ("YOU
	/// WON!!!") can be told apart.
	/// </summary>
	static bool GameOverShown(string title) => UIManager._instance._gameOverPanel.activeSelf && UIManager._instance._gameOverTitle.text == title;

	// ---- one test a job ----

	[Fact]
	public void PlayFadesToARoundThatShowsScoreAfterTheFirstLaunch()
	{
		Click("CloseNameButton");
		// Cleared after the name dialog, so the GameStart check below sees only what Play
		// recorded.
		Engine.Records.Clear();
		Click("PlayButton");
		// The fade panel comes on as soon as Play is clicked, before the scene has changed.
		Assert.True(SceneFadeInOut._instance.panelImage.enabled);
		Wait(1);
		Assert.Equal("GAMEPLAY", Scene);
		Assert.False(SceneFadeInOut._instance.panelImage.enabled);
		Assert.True(Recorded("sound: GameStart"));
		Assert.Equal("HOLD TO CHARGE, RELEASE TO LAUNCH", Shown("InstructionText"));
		// Before the first launch only the instruction is shown; the score panel is still hidden.
		Assert.False(UIManager._instance._scorePanel.activeSelf);

		// A short hold and release is the first launch; after it the instruction has faded to zero
		// alpha and both counters read zero.
		Program.Hold(0.2f);
		Assert.Equal(0, Find<Text>("InstructionText").canvasAlpha);
		Assert.Equal("0", Shown("ScoreText"));
		Assert.Equal("0", Shown("CrystalsText"));
		Assert.False(UIManager._instance._timerPanel.activeSelf);

		// The game over turns the gameplay sounds off; the next round turns them on again.
		Program.Key(KeyCode.D);
		// 1.2 seconds is past the game-over delay, so the game-over screen with its replay button
		// is up by then.
		Wait(1.2f);
		ClickAndLoad("ReplayButton", "GAMEPLAY");
		Engine.Records.Clear();
		// A crystal dropped on the ball in the new round must play its sound again, which shows
		// the round has turned the gameplay sounds back on.
		Put(Pickup("collectible_crystal"), 0);
		Wait(0.1f);
		Assert.True(Recorded("sound: CrystalCollect"));
	}

	[Fact]
	public void HoldChargesAndLaunchesAlongTheArrowThenTheSpinFlips()
	{
		Play();
		// With no touch the ball spins by itself, about 3 degrees a frame; Turn handles the wrap
		// at ±180.
		float before = Body.rotation;
		Engine.Frame();
		Assert.Equal(3, Turn(before, Body.rotation), 1);

		Touch(TouchPhase.Began);
		// Began is seen for one frame, then Stationary keeps the touch held through every frame of
		// the Wait.
		Engine.SetTouch(TouchPhase.Stationary);
		Wait(0.5f);
		float aim = Body.rotation;
		// Half a second of charge fills the force bar to between 0.6 and 0.7.
		Assert.InRange(Ball._ImageForceProgress.fillAmount, 0.6f, 0.7f);
		Engine.Frame();
		// While charging, the aim stays fixed and the ball does not move.
		Assert.Equal(aim, Body.rotation);
		Assert.Equal(0, Speed);

		Touch(TouchPhase.Ended);
		// The Ended frame launches; clearing the touch afterwards keeps later frames from seeing a
		// touch at all.
		Engine.ClearTouch();
		Wait(0.1f);
		// The charge frames are the Began frame plus the 30 frames of a half-second Wait at the
		// engine's 60 fps.
		AssertLaunchedWith(Constants.MIN_FORCE_VALUE_FOR_DOT + 31 * Constants.CHARGE_POWER); // 31 frames of charge
		// The launch follows the arrow: the heading is within half a degree of the frozen aim.
		Assert.True(AngleBetween(aim, Heading()) < 0.5f);
		Assert.Equal(0, Ball._ImageForceProgress.fillAmount);
		before = Body.rotation;
		Engine.Frame();
		// After a launch the spin runs the other way, -3 degrees a frame.
		Assert.Equal(-3, Turn(before, Body.rotation), 1);

		// A full charge launches while the touch is still held; letting go then does nothing more.
		Engine.Records.Clear();
		Touch(TouchPhase.Began);
		Engine.SetTouch(TouchPhase.Stationary);
		// 1.1 seconds is enough to reach full charge, and the ball launches at force 800 with the
		// touch still down.
		Wait(1.1f);
		AssertLaunchedWith(800);
		Touch(TouchPhase.Ended);
		Engine.ClearTouch();
		// Assert.Single with an expected value needs exactly one PlayerMove sound, so releasing
		// after the automatic launch must not launch again.
		Assert.Single(Engine.Records, "sound: PlayerMove");
	}

	[Fact]
	public void PickupsScoreGrowZoomAndPull()
	{
		Play();
		GameObject dot = Pickup("collectible_dot");
		Put(dot, 0);
		Wait(0.1f);
		// One dot adds 1 to the score, takes the ball's scale from 1 to 1.1 and widens the camera
		// to 10.02.
		Assert.Equal("1", Score);
		Assert.Equal(1.1f, Ball.transform.localScale.x, 3);
		Assert.Equal(10.02f, Camera.main.orthographicSize, 3);
		// The eaten dot is moved well away from the ball rather than left on it.
		Assert.True(Vector2.Distance(dot.transform.position, Ball.transform.position) > 2);
		// The board still holds 120 dots, the same number the overlay shows at the start, so an
		// eaten dot is put back in play.
		Assert.Equal("120 dots on board", Shown("DotsOnBoard"));

		Put(Pickup("collectible_crystal"), 0);
		Wait(0.1f);
		Assert.Equal("1", Shown("CrystalsText"));
		Assert.Equal(1, LocalPlayerPrefs._instance.Crystals);
		// Collecting a crystal shows a floating "+1" label within half a unit of the ball.
		Assert.Contains(Object.FindObjectsOfType<Text>(), t => t.name == "PlusOne" && t.text == "+1" && Vector2.Distance(t.transform.position, Ball.transform.position) < 0.5f);

		// A dot within the magnet's radius stays put until a magnet is collected, then is pulled in;
		// one beyond the radius stays put.
		dot = Pickup("collectible_dot");
		Put(dot, 4);
		GameObject far = Pickup("collectible_dot");
		Put(far, -8);
		Wait(1.5f);
		// Checked to two decimals: after 1.5 seconds without a magnet the dot 4 units away has not
		// moved.
		Assert.Equal(4, Vector2.Distance(dot.transform.position, Ball.transform.position), 2);
		Engine.Records.Clear();
		Put(Pickup("collectible_magnet"), 0);
		Wait(1.5f);
		Assert.True(Recorded("sound: MagnetCollect"));
		// Once the magnet is collected the nearby dot is no longer 4 units away, and the score
		// reaching at least 2 shows it was pulled in and eaten.
		Assert.NotEqual(4, Vector2.Distance(dot.transform.position, Ball.transform.position), 1);
		Assert.True(int.Parse(Score) >= 2);
		// The dot 8 units away is beyond the magnet's reach and stays where it was.
		Assert.Equal(8, Vector2.Distance(far.transform.position, Ball.transform.position), 2);

		// After magnetDuration the pull is over.
		Wait(GlobalManager._instance.magnetDuration);
		dot = Pickup("collectible_dot");
		Put(dot, 4);
		Wait(1.5f);
		Assert.Equal(4, Vector2.Distance(dot.transform.position, Ball.transform.position), 2);
	}

	[Fact]
	public void RivalsSpawnAwayWithNamesSkinsAndBoardPlaces()
	{
		Play();
		GameObject[] rivals = Rivals();
		// The round starts with MAX_INITIAL_ENEMIES rivals, each at least 30 units from the ball.
		Assert.Equal(Constants.MAX_INITIAL_ENEMIES, rivals.Length);
		Assert.All(rivals, r => Assert.True(Vector2.Distance(r.transform.position, Ball.transform.position) >= 30));
		Assert.Equal(rivals.Length, rivals.Select(r => r.name).Distinct().Count());
		Sprite[] skins = TattooManager._instance._tattoosList.Select(t => t._tattooSprite).ToArray();
		// Every rival's sprite comes from the tattoo list.
		Assert.All(rivals, r => Assert.Contains(r.GetComponent<EnemyBehaviourController>()._EnemyEmoji.GetComponent<SpriteRenderer>().sprite, skins));
		// With integer division an odd count puts the extra rival in the large group; for example,
		// 7 rivals give 3 with a scale under 1.2 and 4 with a scale of at least 2.
		Assert.Equal(rivals.Length / 2, rivals.Count(r => r.transform.localScale.x < 1.2f));
		Assert.Equal(rivals.Length - rivals.Length / 2, rivals.Count(r => r.transform.localScale.x >= 2));

		// The board ranks them by score, and a rival's score follows its size.
		string[] bySize = rivals.OrderByDescending(r => r.transform.localScale.x).Select(r => r.name).Take(5).ToArray();
		// The five largest rivals fill the top five rows in size order, since each rival's score
		// follows its size.
		Assert.Equal(bySize, Rows().Take(5).Select(r => r.Name));

		// Each name tag shows its rival's name and follows it.
		GameObject rival = rivals[0];
		// The rival is moved by hand and one frame is run; its tag must then sit exactly on the
		// new position.
		rival.transform.position += new Vector3(5, 5, 0);
		Engine.Frame();
		// Single requires exactly one name tag showing this rival's name.
		FixRotation tag = Object.FindObjectsOfType<FixRotation>().Single(t => t.GetComponentInChildren<Text>().text == rival.name);
		Assert.Equal(rival.transform.position, tag.transform.position);
	}

	[Fact]
	public void TouchingAnEqualRivalEatsItAndABiggerOneEndsTheGame()
	{
		Play();
		// The smallest rival is set to scale 1, the ball's size at the start, so the two are
		// equal.
		GameObject rival = Rivals().OrderBy(r => r.transform.localScale.x).First();
		rival.transform.localScale = Vector3.one;
		Put(rival, 1);
		Engine.Frame();
		// After eating one rival the manager's _GetCurrentEnemies reads 1.
		Assert.Equal(1, ScoreManager._instance._GetCurrentEnemies());
		Assert.Equal(1.1f, Ball.transform.localScale.x, 3);
		Vector3 seen = Camera.main.WorldToViewportPoint(rival.transform.position);
		// The eaten rival is moved outside the camera's view, which is any viewport coordinate
		// below 0 or above 1.
		Assert.True(seen.x < 0 || seen.x > 1 || seen.y < 0 || seen.y > 1);
		// The spilled dot is drawn onto the ball and eaten.
		Wait(0.5f);
		Assert.Equal("1", Score);

		int dots = DotSpawner._instance._DotCount();
		GameObject bigger = Rivals().OrderByDescending(r => r.transform.localScale.x).First();
		// The gap is the mean of the two scales less 0.1, for example 1.95 for scales of 1.1 and
		// 2.8, close enough for the bigger rival to eat the ball.
		Put(bigger, (Ball.transform.localScale.x + bigger.transform.localScale.x) / 2 - 0.1f);
		Engine.Frame();
		Assert.False(Ball.gameObject.activeSelf);
		// The ball's death spills extra dots onto the board.
		Assert.True(DotSpawner._instance._DotCount() > dots);
		Wait(Constants.GAME_OVER_DELAY_TIME - 0.1f);
		// Just before GAME_OVER_DELAY_TIME the panel is still hidden; 0.2 seconds later it is
		// showing.
		Assert.False(UIManager._instance._gameOverPanel.activeSelf);
		Wait(0.2f);
		Assert.True(GameOverShown("GAME OVER"));
	}

	[Fact]
	public void ScoreboardListsSixRowsWithThePlayerHighlightedInTheLast()
	{
		Play();
		var rows = Rows();
		Assert.Equal(6, rows.Length);
		// The first five rows show places 1 to 5; the sixth row holds the player's own place,
		// which is 8 at the start with no dots eaten.
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "8" }, rows.Select(r => r.Place));
		Assert.Equal(LocalPlayerPrefs._instance.PlayerName, rows[5].Name);
		// The player's row uses colour 0 and the rival rows use colour 6.
		Assert.Equal(Constants._Colors[0].Color_Value, rows[5].Color);
		Assert.All(rows.Take(5), r => Assert.Equal(Constants._Colors[6].Color_Value, r.Color));
		Assert.DoesNotContain(rows.Take(5), r => r.Name == LocalPlayerPrefs._instance.PlayerName);
	}

	[Fact]
	public void DebugOverlayAndKeysThatGrowAddDotsMagnetAndCollect()
	{
		Play();
		Wait(1);
		// After a second the overlay shows the frame time, the dot and crystal counts on the board
		// and the ads setting.
		Assert.Equal("16.7 ms (60 fps)", Shown("Fps"));
		Assert.Equal("120 dots on board", Shown("DotsOnBoard"));
		Assert.Equal("10 crystal on board", Shown("CrystalsOnBoard"));
		Assert.Equal("Ads Removed: False", Shown("AdsRemoved"));

		// Each debug key acts at once: Space grows the ball one step, S adds 10 dots, M turns the
		// magnet on and G collects enough to score 250, which wins the round once the game-over
		// delay has passed.
		Program.Key(KeyCode.Space);
		Assert.Equal(1.1f, Ball.transform.localScale.x, 3);
		Program.Key(KeyCode.S);
		Assert.Equal("130 dots on board", Shown("DotsOnBoard"));
		Program.Key(KeyCode.M);
		Assert.True(Ball.GetComponent<PointGrabber>()._magnetAnimator.GetBool("MagnetActive"));
		Program.Key(KeyCode.G);
		Assert.Equal("250", Score);
		Wait(Constants.GAME_OVER_DELAY_TIME + 0.1f);
		Assert.True(GameOverShown("YOU WON!!!"));
	}

	[Fact]
	public void DebugKeysDieReviveAndGoHome()
	{
		Play();
		// D kills the ball; 1.1 seconds is past the game-over delay.
		Program.Key(KeyCode.D);
		Wait(1.1f);
		Assert.True(GameOverShown("GAME OVER"));
		// R revives the ball at local position zero and hides the game-over panel.
		Program.Key(KeyCode.R);
		Wait(0.1f);
		Assert.True(Ball.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, Ball.transform.localPosition);
		Assert.False(UIManager._instance._gameOverPanel.activeSelf);
		// H goes back to the home scene once the one-second fade is over.
		Program.Key(KeyCode.H);
		Wait(1);
		Assert.Equal("HOME", Scene);
	}

	[Fact]
	public void ScreenFitsTheCameraPanelAndPlayArea()
	{
		// Checked on the home screen before playing: the SafeArea stretches over the whole canvas.
		RectTransform safeArea = (RectTransform)GameObject.Find("SafeArea").transform;
		Assert.Equal(Vector2.zero, safeArea.anchorMin);
		Assert.Equal(Vector2.one, safeArea.anchorMax);

		Play();
		Rect rect = Camera.main.rect;
		// At the default screen size the camera fills the screen, with no bars.
		Assert.Equal((0f, 0f, 1f, 1f), (rect.x, rect.y, rect.width, rect.height));
		Assert.Equal(new Vector2(200, 200), GameObject.Find("Background").GetComponent<SpriteRenderer>().size);
		Assert.Equal(new Vector3(20, 20, 20), GameObject.Find("Borders").transform.localScale);

		// The camera follows the ball but its view stops at the level's edges (60 units out).
		Transform camera = Camera.main.transform;
		Ball.transform.position = new Vector3(3, 4, 0);
		Engine.Frame();
		// Away from the edges the camera centres exactly on the ball.
		Assert.Equal(new Vector2(3, 4), (Vector2)camera.position);
		Ball.transform.position = new Vector3(58, -58, 0);
		Engine.Frame();
		float size = Camera.main.orthographicSize;
		// Near the corner (58, -58) the view is clamped so that its edge lies on the level's bound
		// of 60; the camera's x is 60 minus half the view's width, which is size times aspect.
		Assert.Equal(60 - size * Camera.main.aspect, camera.position.x, 2);
		Assert.Equal(-60 + size, camera.position.y, 2);
	}

	[Fact]
	public void TimedRoundCountsDownTakesABonusAndEndsAtZero()
	{
		Click("CloseNameButton");
		// Set before the scene loads, so this round runs for 3 seconds.
		Constants.ROUND_TIME = 3;
		ClickAndLoad("PlayButton", "GAMEPLAY");
		// The timer panel stays hidden until the first launch.
		Assert.False(UIManager._instance._timerPanel.activeSelf);
		Program.Hold(0.1f);
		Wait(1);
		Assert.Equal("2", Shown("TimerText"));
		Click("TimeBonusButton");
		// The bonus button adds 5 seconds, taking the display from 2 to 7.
		Assert.Equal("7", Shown("TimerText"));

		// The ball's second child is the freeze overlay that shows when the ball stops.
		GameObject freeze = Ball.transform.GetChild(1).gameObject;
		// With 7 seconds left, the ball is still free after 6.5 seconds and frozen one second
		// later, with all Rigidbody2D constraints on; the game-over panel follows a second after
		// that.
		Wait(6.5f);
		Assert.False(freeze.activeSelf);
		Wait(1);
		Assert.True(freeze.activeSelf);
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, Body.constraints);
		Assert.False(UIManager._instance._gameOverPanel.activeSelf);
		Wait(1);
		Assert.True(GameOverShown("GAME OVER"));
		// The place when time ran out is kept: last of eight, with no dots eaten.
		Assert.True(Recorded("analytics: design v1:game_end:leaderboard 8"));
	}

	// ---- rules the jobs rest on ----

	[Fact]
	public void DragAimsOppositeWithAForceClampedToMinAndMax()
	{
		Play();
		// A 60-pixel drag to the right launches to the left (about 180 degrees) with force 600.
		Program.Drag(540, 900, 600, 900);
		Wait(0.1f);
		// AssertLaunchedWith allows from 0.85 to 0.95 of force × 0.02, so force 600 must give a
		// speed between 10.2 and 11.4.
		AssertLaunchedWith(600);
		Assert.True(AngleBetween(180, Heading()) < 5);

		// A 400-pixel drag up the screen launches straight down, and its force is clamped to
		// MAX_FORCE_VALUE_FOR_DOT.
		Program.Drag(540, 900, 540, 1300);
		Wait(0.1f);
		AssertLaunchedWith(Constants.MAX_FORCE_VALUE_FOR_DOT);
		Assert.True(AngleBetween(-90, Heading()) < 5);

		// A 5-pixel drag falls below the minimum, so the force is raised to
		// MIN_FORCE_VALUE_FOR_DOT.
		Program.Drag(540, 900, 545, 900);
		Wait(0.1f);
		AssertLaunchedWith(Constants.MIN_FORCE_VALUE_FOR_DOT);
	}

	[Fact]
	public void RivalsFleeAnEqualBallCollectDotsAndChaseASmallerBall()
	{
		Play();
		GameObject small = Rivals().OrderBy(r => r.transform.localScale.x).First();
		small.transform.localScale = Vector3.one;
		// A rival the same size as the ball, placed 5 units away, has moved more than 8 units off
		// within 3 seconds.
		Put(small, 5);
		Wait(3);
		Assert.True(Vector2.Distance(small.transform.position, Ball.transform.position) > 8);

		GameObject dot = Pickup("collectible_dot");
		// A dot placed on the rival is eaten in one frame: the rival grows past scale 1 and the
		// dot is moved away.
		dot.transform.position = small.transform.position;
		Engine.Frame();
		Assert.True(small.transform.localScale.x > 1);
		Assert.True(Vector2.Distance(dot.transform.position, small.transform.position) > 2);

		GameObject big = Rivals().OrderByDescending(r => r.transform.localScale.x).First();
		// The largest rival, placed 6 units away, catches and eats the ball within 6 seconds.
		Put(big, 6);
		Wait(6);
		Assert.False(Ball.gameObject.activeSelf);
	}

	[Fact]
	public void RivalsPickTheNearestPickupAndTheNearestRival()
	{
		Play();
		// A rival's area is cleared, and each search below is read as soon as it is made.
		Vector3 at = Ball.transform.position + new Vector3(0, 8, 0);
		GameObject hunter = Rivals().OrderByDescending(r => r.transform.localScale.x).First();
		// The hunter is set to scale 2, so the prey chosen below (under 1.2) is smaller than it.
		hunter.transform.localScale = Vector3.one * 2;
		hunter.transform.position = at;
		// Everything within 7 units except the borders is shoved 40 units to the right, so the
		// only candidates the searches meet are the ones placed below.
		foreach (Collider2D c in Physics2D.OverlapCircleAll(at, 7))
			if (c.gameObject != hunter && !c.CompareTag("border"))
				c.transform.position += new Vector3(40, 0, 0);
		EnemyDecissionMaking eyes = hunter.GetComponent<EnemyDecissionMaking>();

		// Each pair is in the order the search meets it, the farther one last.
		GameObject[] dots = Object.FindObjectsOfType<Collider2D>().Where(c => c.CompareTag("collectible_dot")).Select(c => c.gameObject).Take(2).ToArray();
		dots[0].transform.position = at + new Vector3(2.5f, 0, 0);
		dots[1].transform.position = at + new Vector3(0, 4, 0);
		eyes._NearByObjectLookUP(5);
		Assert.Same(dots[0], Inspect(eyes, "_nearestDotGO"));

		GameObject[] prey = Rivals().Where(r => r != hunter && r.transform.localScale.x < 1.2f).Take(2).ToArray();
		prey[0].transform.position = at + new Vector3(-2.5f, 0, 0);
		prey[1].transform.position = at + new Vector3(0, -4, 0);
		Engine.Frame();
		eyes._NearByObjectLookUP(5);
		// Inspect reads the private field by reflection, so the test breaks if _nearestEnemyGO or
		// _nearestDotGO is renamed.
		Assert.Same(prey[0], Inspect(eyes, "_nearestEnemyGO"));
	}

	[Fact]
	public void ARivalEatenMidChargeComesBackFreshAndLeavesTheTopOfTheBoard()
	{
		Play();
		Program.Hold(0.2f);
		// The top row's name picks out the rival that leads the board.
		GameObject top = Rival(Rows()[0].Name);
		Image bar = top.GetComponent<EnemyBehaviourController>()._ImageForceProgress;
		// Frames are run until the rival's force bar is at least half full, giving up after 1200
		// frames.
		for (int i = 0; i < 1200 && bar.fillAmount < 0.5f; i++)
			Engine.Frame();
		// The ball is given the rival's scale and placed just inside its scale, so the equal-size
		// eat happens on the next frame.
		Ball.transform.localScale = top.transform.localScale;
		Put(top, top.transform.localScale.x - 0.1f);
		Engine.Frame();
		// The eaten rival comes back at scale 1 with an almost empty force bar, and it no longer
		// leads the board.
		Assert.Equal(1, top.transform.localScale.x);
		Assert.True(bar.fillAmount < 0.1f);
		Assert.NotEqual(top.name, Rows()[0].Name);
		Pickup("collectible_dot").transform.position = top.transform.position;
		Wait(0.05f);
		// One dot then grows it to 1.1, the same first step the ball takes.
		Assert.Equal(1.1f, top.transform.localScale.x, 3);
	}

	[Fact]
	public void ReachingFirstPlaceWinsTheRound()
	{
		Play();
		GameObject[] dots = DotSpawner._instance._spawnedPos.Where(g => g.CompareTag("collectible_dot")).ToArray();
		// Dots are fed to the ball one frame at a time, cycling through the list with i %
		// dots.Length because eaten dots are reused, until the player is first or 1000 frames have
		// passed.
		for (int i = 0; ScoreBoard._instance.playerPosition != 1 && i < 1000; i++)
		{
			Put(dots[i % dots.Length], 0);
			Engine.Frame();
		}
		Assert.Equal("1", Rows().Single(r => r.Name == LocalPlayerPrefs._instance.PlayerName).Place);
		Wait(Constants.GAME_OVER_DELAY_TIME + 0.1f);
		Assert.True(GameOverShown("YOU WON!!!"));
	}

	[Fact]
	public void PlayerRisingIntoTheRowsAndThePlaceKeptAtGameOver()
	{
		Play();
		string name = LocalPlayerPrefs._instance.PlayerName;
		for (int i = 0; i < 3; i++)
		{
			// Three dots are enough to move the player into the fifth row, shown in the player's
			// colour 0; the sixth row then belongs to a rival in colour 6.
			Put(Pickup("collectible_dot"), 0);
			Engine.Frame();
		}
		var rows = Rows();
		Assert.Equal(("5", name), (rows[4].Place, rows[4].Name));
		Assert.Equal(Constants._Colors[0].Color_Value, rows[4].Color);
		Assert.Equal("6", rows[5].Place);
		Assert.NotEqual(name, rows[5].Name);
		Assert.Equal(Constants._Colors[6].Color_Value, rows[5].Color);

		// The ball dies in 5th place; a rival passes it before the game over, which keeps 5th.
		Program.Key(KeyCode.D);
		// The rival from row 6 is fed five dots after the player's death, until it has passed the
		// player, who shows as 6th.
		GameObject rival = Rival(rows[5].Name);
		for (int i = 0; i < 5; i++)
		{
			Pickup("collectible_dot").transform.position = rival.transform.position;
			Engine.Frame();
		}
		Assert.Equal("6", Rows().Single(r => r.Name == name).Place);
		Engine.Records.Clear();
		Wait(Constants.GAME_OVER_DELAY_TIME);
		// The leaderboard event still reports 5, the place held at death, not the later 6.
		Assert.True(Recorded("analytics: design v1:game_end:leaderboard 5"));
	}

	[Fact]
	public void RivalsNeverGetThePlayersSkinAndColoursArePlayerColours()
	{
		Click("CloseNameButton");
		// Selected before the scene loads, so the ball takes tattoo 2.
		LocalPlayerPrefs._instance.SelectedTattoo = 2;
		ClickAndLoad("PlayButton", "GAMEPLAY");
		Sprite mine = TattooManager._instance._tattoosList[2]._tattooSprite;
		Assert.Equal(mine, Ball.playerEmoji.GetComponent<SpriteRenderer>().sprite);
		Assert.DoesNotContain(Rivals(), r => r.GetComponent<EnemyBehaviourController>()._EnemyEmoji.GetComponent<SpriteRenderer>().sprite == mine);
		int[] skins = Enumerable.Range(0, 60).Select(i => RandomnessManager._instance._GetRandomTattoo()).ToArray();
		// Sixty random draws give only indices 0, 1, 3, 4 and 5, never 2, the tattoo the player
		// has selected.
		Assert.Equal(new[] { 0, 1, 3, 4, 5 }, skins.Distinct().OrderBy(i => i));

		// The indices of the colours tagged "playerCol", in ascending order, to be compared with
		// the sorted draws below.
		int[] playerColours = Enumerable.Range(0, Constants._Colors.Length).Where(i => Constants._Colors[i].Color_Tag == "playerCol").ToArray();
		Assert.Contains(Ball._GetCurrentPlayerColor(), playerColours);
		// Each colour is in the pool once, so the draws before a refill all differ.
		int[] round = Enumerable.Range(0, 3).Select(i => RandomnessManager._instance._GetRandomColor()).ToArray();
		// The three draws made before the pool is refilled must all be different.
		Assert.Equal(3, round.Distinct().Count());
		int[] colours = Enumerable.Range(0, 60).Select(i => RandomnessManager._instance._GetRandomColor()).ToArray();
		// Sixty draws cover exactly the player colours, each at least once.
		Assert.Equal(playerColours, colours.Distinct().OrderBy(i => i));
	}

	[Fact]
	public void GrowthStepShrinksToItsFloorAndMaxForceStopsAtHalf()
	{
		Play();
		PointGrabber grabber = Ball.GetComponent<PointGrabber>();
		for (int i = 0; i < 100; i++)
			grabber._IncreasePlayerSize();
		// Steps of 0.1, 0.095 ... 0.015, then 0.01 each.
		Assert.Equal(1 + 1.035f + 82 * 0.01f, Ball.transform.localScale.x, 0.005f);
		Program.Drag(540, 900, 540, 1300);
		Wait(0.1f);
		// After 100 dots the maximum drag force has dropped by 100 × DECREASE_FORCE_VALUE_PER_DOT.
		AssertLaunchedWith(Constants.MAX_FORCE_VALUE_FOR_DOT - 100 * Constants.DECREASE_FORCE_VALUE_PER_DOT);

		for (int i = 0; i < 150; i++)
			grabber._IncreasePlayerSize();
		// After 150 more steps there are 232 steps at the floor, and the force no longer drops
		// below half the maximum.
		Assert.Equal(1 + 1.035f + 232 * 0.01f, Ball.transform.localScale.x, 0.005f);
		Program.Drag(540, 900, 540, 1300);
		Wait(0.1f);
		AssertLaunchedWith(Constants.MAX_FORCE_VALUE_FOR_DOT / 2);
	}

	[Fact]
	public void ATapAtZeroTapsEndsTheGame()
	{
		Play();
		Program.Hold(0.1f);
		// After the first launch the tap counter starts at 3; three taps take it to 0.
		Assert.Equal("3", Shown("Taps"));
		for (int i = 0; i < 3; i++)
			Click("TapButton");
		Assert.Equal("0", Shown("Taps"));
		GameObject freeze = Ball.transform.GetChild(1).gameObject;
		Assert.False(freeze.activeSelf);
		// A tap at zero taps freezes the ball; the game over follows about a second later and
		// TotalDeaths rises to 1.
		Click("TapButton");
		Assert.True(freeze.activeSelf);
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, Body.constraints);
		Wait(1.1f);
		Assert.True(GameOverShown("GAME OVER"));
		Assert.Equal(1, LocalPlayerPrefs._instance.TotalDeaths);

		// The round is over: the tap button has gone with the score.
		Assert.False(Program.Click("TapButton"));
	}

	[Fact]
	public void CameraIsPillarboxedOrLetterboxedAndStaysInsideTheLevel()
	{
		// A wider screen (3:4) gets bars left and right.
		Restart(() => Screen.width = 1440);
		ClickAndLoad("PlayButton", "GAMEPLAY");
		Rect rect = Camera.main.rect;
		// The default aspect of 0.5625 set against 0.75 gives a viewport width of 0.75, and (1 -
		// 0.75) / 2 = 0.125 on each side.
		Assert.Equal((0.125f, 0f, 0.75f, 1f), (rect.x, rect.y, rect.width, rect.height));

		// A taller screen (1:2) gets bars above and below, and the view still stops at the level's edge.
		Restart(() => Screen.height = 2160);
		ClickAndLoad("PlayButton", "GAMEPLAY");
		rect = Camera.main.rect;
		// 0.5 / 0.5625 ≈ 0.889 of the height, leaving about 0.056 for each bar above and below.
		float height = 0.5f / 0.5625f;
		Assert.Equal((0f, (1 - height) / 2, 1f, height), (rect.x, rect.y, rect.width, rect.height));
		Ball.transform.position = new Vector3(58, 58, 0);
		Engine.Frame();
		// At (58, 58) the view's right edge, which is the camera's x plus size times aspect, stays
		// within the level's bound of 60 (0.01 allowed).
		Assert.InRange(Camera.main.transform.position.x + Camera.main.orthographicSize * Camera.main.aspect, 0, 60.01f);
	}
}

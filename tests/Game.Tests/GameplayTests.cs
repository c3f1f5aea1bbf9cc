/*
 * Each test starts the game scene through Play with a fixed seed, usually by pressing startBtn. It
 * then drives the scene with typed commands (clicks, touches, button presses, frame counts), or
 * calls game objects directly to place balls, set block numbers or move blocks. Finally it checks
 * what the scene holds: components found, names shown and texts. The game manager from
 * GameMgr.inst () and static engine state such as Time.timeScale and PlayerPrefs carry over
 * between loads, which is why Play turns off parallel runs and resets PlayerPrefs and the seed on
 * each load.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each thing the player does, each played through the host's scene and commands.
/// </summary>
public class GameplayTests {
	/// <summary>
	/// Read anew on each use, so it always goes through whatever GameMgr.inst () returns after the
	/// latest load.
	/// </summary>
	private static BallsControl balls => GameMgr.inst ().ballsControl;

	/// <summary>
	/// Takes every block within 0.5 of the highest y. Rows rise in steps of 1.1, so with the top at
	/// 3.3 the next row at 2.2 falls below 2.8 and is left out.
	/// </summary>
	private static Block[] topRow() {
		Block[] blocks = Play.all<Block> ();
		float top = blocks.Max (b => b.transform.position.y);
		return blocks.Where (b => b.transform.position.y > top - 0.5f).ToArray ();
	}

	[Fact]
	public void newGameHasOneBallThreeRowsForRoundOneAndZeroTimeAndScore() {
		Play.load ();
		Assert.True (Play.shown ("startBtn"));
		Assert.False (Play.shown ("continueBtn"));
		Play.run ("press startBtn");

		Assert.Single (Play.all<Ball> ());
		Block[] blocks = Play.all<Block> ();
		// Rounding to two places merges float noise within a row, so each of the three rows counts
		// once.
		Assert.Equal (3, blocks.Select (b => Math.Round (b.transform.position.y, 2)).Distinct ().Count ());
		// Only types ordered before beBig carry a number, so the special blocks are skipped.
		Assert.All (blocks.Where (b => b.btype < blockType.beBig), b => Assert.InRange (int.Parse (Play.number (b)), 1, 5));
		Assert.Equal ("00:00", Play.text ("timeTxt"));
		Assert.Equal ("0", Play.text ("scoreTxt"));
		Assert.False (Play.shown ("mainUI"));
	}

	[Fact]
	public void aShotWalksTheBallToTheLaunchPointAndFliesTowardTheClick() {
		Play.newGame ();
		Play.run ("click 300 300");
		Ball ball = Play.all<Ball> ().Single ();
		Rigidbody2D body = ball.GetComponent<Rigidbody2D> ();
		// The body stays unsimulated while the ball walks to the launch point, so this waits for
		// the moment it is launched.
		Play.until (() => body.simulated);

		Assert.Equal (new Vector3 (0, 6), ball.transform.position);
		Vector2 click = Camera.main.ScreenToWorldPoint (new Vector3 (300, 300));
		Vector2 aim = (click - new Vector2 (0, 6)).normalized;
		// The speed is the unit aim vector times 14, compared to three decimals.
		Assert.Equal (aim.x * 14, body.velocity.x, 3);
		Assert.Equal (aim.y * 14, body.velocity.y, 3);
		Assert.Equal (2, GameMgr.inst ().shootControl.round);
		Play.run ("frames 30");
		// Thirty frames later the volley is still running, so the shot has not ended at once.
		Assert.Equal (gameState.ballRuning, GameMgr.inst ().GetGameState ());
	}

	[Fact]
	public void aHitLowersTheNumberRaisesTheScoreAndAtZeroTheBlockGoesWithItsEffect() {
		Play.newGame ();
		Block[] targets = topRow ().Where (b => b.btype < blockType.beBig).Take (2).ToArray ();
		// Numbers 3 and 1 mean one hit each leaves 2 on the first block and destroys the second,
		// which gives a score of 2.
		targets [0].initText (3, targets [0].Id);
		targets [1].initText (1, targets [1].Id);
		foreach (Block target in targets) {
			// Each ball starts half a unit above its target's centre, close enough to hit within
			// the five frames that follow.
			balls.createBall (target.transform.position + new Vector3 (0, 0.5f));
		}
		Play.run ("frames 5");

		Assert.Equal ("2", Play.number (targets [0]));
		Assert.False (targets [1].gameObject.activeSelf);
		Assert.Equal ("2", Play.text ("scoreTxt"));
		// The one destroyed block leaves one effect object, which is gone within the next 100
		// frames.
		Assert.Single (Play.all<DestroyTime> ());
		Play.run ("frames 100");
		Assert.Empty (Play.all<DestroyTime> ());
	}

	[Fact]
	public void aNewBallBlockAddsABallToTheVolleyAndABeBigBlockMakesItHitForTwo() {
		// Seed 12 gives a top row with exactly one newBall and one beBig block; Single throws
		// otherwise.
		Play.newGame (12);
		Block newBall = topRow ().Single (b => b.btype == blockType.newBall);
		Block beBig = topRow ().Single (b => b.btype == blockType.beBig);
		// Rows are 1.1 apart, and the == tolerance of Vector3 lets the computed float position
		// match.
		Block belowBig = Play.all<Block> ().Single (b => b.transform.position == beBig.transform.position + new Vector3 (0, -1.1f));
		belowBig.initText (5, belowBig.Id);

		balls.createBall (newBall.transform.position + new Vector3 (0, 0.5f));
		Play.run ("frames 2");
		// The starting ball, the created one and the one added by the newBall block make three.
		Assert.Equal (3, Play.all<Ball> ().Length);
		Assert.Equal (3, balls.totalBalls);
		Assert.False (newBall.gameObject.activeSelf);
		Assert.Contains (Play.all<TextMesh> (), t => t.text == "+1");

		balls.createBall (beBig.transform.position + new Vector3 (0, 0.5f));
		Play.run ("frames 8");
		Assert.False (beBig.gameObject.activeSelf);
		// The ball enlarged by beBig hits for two, so 5 drops to 3.
		Assert.Equal ("3", Play.number (belowBig));
	}

	[Fact]
	public void theEndOfAVolleyRaisesTheBlocksAndAddsARowOfFiveInAnEvenRound() {
		Play.newGame ();
		var before = Play.all<Block> ().ToDictionary (b => b, b => b.transform.localPosition.y);
		// One frame after the click moves the state off canShoot; otherwise until would see
		// canShoot at once and return.
		Play.run ("click 300 300", "frames 1");
		Play.until (() => GameMgr.inst ().GetGameState () == gameState.canShoot);

		Block[] blocks = Play.all<Block> ();
		Assert.All (blocks.Where (before.ContainsKey), b => Assert.Equal (before [b] + 1.1f, b.transform.localPosition.y, 3));
		Block[] newRow = blocks.Where (b => !before.ContainsKey (b)).ToArray ();
		Assert.InRange (newRow.Length, 1, 5);
		// Each new block's x must lie within 0.1 of a whole number, and its y near -5.
		Assert.All (newRow, b => Assert.InRange (b.transform.localPosition.x - Math.Round (b.transform.localPosition.x), -0.1, 0.1));
		Assert.All (newRow, b => Assert.InRange (b.transform.localPosition.y, -5.1, -4.9));

		// Two balls shot straight up each come back at once: the blocks rise once, after the last.
		balls.createBall (new Vector3 (2.8f, 6.8f));
		Play.run ("frames 50");
		// The snapshot is taken after the extra ball has settled, so only the shot's rise is
		// measured.
		before = Play.all<Block> ().ToDictionary (b => b, b => b.transform.localPosition.y);
		Play.run ("click 540 1900", "frames 300");
		Assert.Equal (gameState.canShoot, GameMgr.inst ().GetGameState ());
		// A rise of 1.1 and not 2.2 shows the blocks moved once for the two returning balls.
		Assert.All (before.Keys, b => Assert.Equal (before [b] + 1.1f, b.transform.localPosition.y, 3));
	}

	[Fact]
	public void aBlockPastTheLineEndsTheGameAfterTheShakeAndRestartGivesANewGameWithOneTimer() {
		Play.newGame ();
		Play.run ("frames 100");
		// isSave is set to 1 first, so reading 0 later proves the game over cleared it.
		PlayerPrefs.SetInt ("isSave", 1);
		balls.updateScoreTxt (7);
		// This puts the block past the line, and moveBlock runs the check that ends the game.
		topRow () [0].transform.localPosition = new Vector3 (-2.5f, 5);
		GameMgr.inst ().blockControl.moveBlock ();
		Play.run ("frames 20");

		Assert.Equal (gameState.gameOver, GameMgr.inst ().GetGameState ());
		Assert.Equal (0, PlayerPrefs.GetInt ("isSave"));
		Assert.False (GameMgr.inst ().canSave);
		// At 20 frames the shake is still going; the panel is shown only by frame 90.
		Assert.False (Play.shown ("gameOverUI"));
		Play.run ("frames 70");
		Assert.True (Play.shown ("gameOverUI"));
		Assert.Equal ("7", Play.text ("gameOverScoreTxt"));

		Play.run ("press restartBtn", "frames 100");
		Assert.False (Play.shown ("gameOverUI"));
		Assert.Single (Play.all<Ball> ());
		Assert.Equal ("0", Play.text ("scoreTxt"));
		// 100 frames of 0.02 seconds make 2 seconds, so 00:02 shows that only one timer counts;
		// two would show 00:04.
		Assert.Equal ("00:02", Play.text ("timeTxt"));
		Assert.Equal (gameState.canShoot, GameMgr.inst ().GetGameState ());
	}

	[Fact]
	public void theSpeedButtonShowsAfterFiveSecondsOfAVolleyDoublesTheSpeedAndHidesAtItsEnd() {
		Play.newGame ();
		Play.run ("click 1080 1380", "frames 1");
		Play.until (() => GameMgr.inst ().GetGameState () == gameState.ballRuning);
		// 245 frames make 4.9 seconds, so the button is still hidden; 10 more make 5.1 seconds and
		// show it.
		Play.run ("frames 245");
		Assert.False (Play.shown ("speedBtn"));
		Play.run ("frames 10");
		Assert.True (Play.shown ("speedBtn"));

		Play.run ("press speedBtn");
		Assert.Equal (2, Time.timeScale);
		// A volley at double speed can still take long, so the cap is raised to 20000 frames.
		Play.until (() => GameMgr.inst ().GetGameState () == gameState.canShoot, 20000);
		Assert.Equal (1, Time.timeScale);
		Assert.False (Play.shown ("speedBtn"));
	}

	[Fact]
	public void aGameSavedAtQuitContinuesInANewRun() {
		Play.newGame ();
		Play.run ("click 300 300", "frames 1");
		Play.until (() => GameMgr.inst ().GetGameState () == gameState.canShoot);
		string[] ballsBefore = Play.all<Ball> ().Select (b => "" + b.ID).OrderBy (id => id).ToArray ();
		// Each block becomes one string of type, number (numbered types only) and position, sorted
		// so order in the scene does not matter.
		Func<string[]> blocksNow = () => Play.all<Block> ().Select (b => b.btype + " " + (b.btype < blockType.beBig ? Play.number (b) : "") + " " + b.transform.localPosition.x + " " + b.transform.localPosition.y).OrderBy (s => s).ToArray ();
		string[] blocksBefore = blocksNow ();
		Engine.Quit ();

		// Host.load is called directly instead of Play.load, which would clear PlayerPrefs and
		// with them the save; canSave is reset as Play.load does.
		GameMgr.inst ().canSave = false;
		Host.load ("game");
		Assert.True (Play.shown ("continueBtn"));
		Play.run ("press continueBtn");
		Assert.Equal (ballsBefore, Play.all<Ball> ().Select (b => "" + b.ID).OrderBy (id => id).ToArray ());
		Assert.Equal (blocksBefore, blocksNow ());
		Assert.Equal (2, GameMgr.inst ().shootControl.round);
		Assert.Equal (gameState.canShoot, GameMgr.inst ().GetGameState ());
	}

	[Fact]
	public void theTimerShowsMinutesAndSeconds() {
		Play.newGame ();
		// 3750 frames at 0.02 seconds make 75 seconds, shown as one minute and fifteen seconds.
		Play.run ("frames 3750");
		Assert.Equal ("01:15", Play.text ("timeTxt"));
	}

	[Fact]
	public void theBottomLineLogsABallThatHitsTheFloor() {
		Play.newGame ();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		// The ball starts just above the floor so it reaches the bottom line within five frames;
		// the console is captured to read the log.
		balls.createBall (new Vector3 (-2.8f, -5.5f));
		Play.run ("frames 5");
		// Output goes back to the console before the assertion, so a failure does not leave it
		// captured.
		Console.SetOut (console);
		Assert.Contains ("bottomLine:ball(Clone)", log.ToString ());
	}

	[Fact]
	public void theTestScenesShowTouchesPopupsAndForces() {
		Play.load ("clicktest");
		Play.run ("touch 200 200", "frames 1");
		// GUI.drawn holds only the labels of the last frame, so each touch is checked on its own
		// frame.
		Assert.Equal (new [] { "label \"u\"", "label \"o\"", "label \"p\"" }, GUI.drawn);
		Play.run ("touch 800 800", "frames 1");
		Assert.Equal (new [] { "label \"uuuuuuuuuuuuuuu\"", "label \"ooooooooooooo\"", "label \"ppppppppppppp\"" }, GUI.drawn);

		Play.load ("dotweentest");
		Play.run ("frames 10", "click 300 1470", "frames 1");
		Assert.Equal (new [] { "+1", "big" }, Play.all<TextMesh> ().Select (t => t.text));
		Assert.Equal (Vector3.zero, Play.all<dotweenTest> ().Single ().transform.position);
		Play.run ("frames 52");
		Assert.Equal (new [] { "+1" }, Play.all<TextMesh> ().Select (t => t.text));

		Play.load ("forcetest");
		Play.run ("click 150 1670", "frames 1");
		Vector2 velocity = Play.all<Rigidbody2D> ().Single ().velocity;
		// Each component 1.414, about the square root of 2, gives a speed of 2 at 45 degrees.
		Assert.Equal (1.414, velocity.x, 3);
		Assert.Equal (1.414, velocity.y, 3);
		Play.run ("click 300 1670", "frames 1");
		Assert.Equal (Vector2.zero, Play.all<Rigidbody2D> ().Single ().velocity);
	}
}

/*
 * Checks the rules the game's jobs rest on by calling game objects directly: colour bands, the
 * limit on newBall blocks, a ball reported twice, and removing blocks past the line.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on.
/// </summary>
public class RuleTests {
	[Fact]
	public void colourBandsChangeAtTheirEdgesAndAbove102TheBlockIsRed() {
		Block block = Play.newGame ().First (b => b.btype < blockType.beBig);
		int[] numbers = { 1, 2, 7, 8, 26, 27, 45, 46, 64, 65, 83, 84, 102, 103 };
		// Numbers come in pairs at each band edge: 1 is band 1, 2 to 7 band 2, then every 19
		// numbers a new band, and 103 is band 8.
		Assert.Equal (new [] { 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8 }, numbers.Select (block.getColorType));

		block.initText (103, block.Id);
		Color color = block.transform.Cast<Transform> ().Single ().GetComponent<SpriteRenderer> ().color;
		Assert.Equal (new [] { 1, 65 / 255f, 65 / 255f }, new [] { color.r, color.g, color.b });
	}

	[Fact]
	public void noNewBallBlockIsMadeWhenNoNewBallIsAllowed() {
		Play.load ();
		// The limit is set before the start, so neither the first rows nor four more from myStart
		// may hold a newBall block.
		GameMgr.inst ().ballsControl.maxBalls = 1;
		Play.run ("press startBtn");
		for (int i = 0; i < 4; i++) {
			GameMgr.inst ().blockControl.myStart ();
		}
		Assert.DoesNotContain (Play.all<Block> (), b => b.btype == blockType.newBall);
	}

	[Fact]
	public void aBallReportedTwiceEndsTheVolleyOnlyWithTheLastBall() {
		Play.newGame ();
		BallsControl balls = GameMgr.inst ().ballsControl;
		balls.createBall (new Vector3 (-2.8f, 0));
		balls.createBall (new Vector3 (2.8f, 0));
		Ball[] running = Play.all<Ball> ().Where (b => b.ID > 1).ToArray ();
		Time.timeScale = 2;

		balls.removeRunBall (running [0]);
		// A second report of the same ball is ignored, so the speed stays doubled until the last
		// ball.
		balls.removeRunBall (running [0]);
		Assert.Equal (2, Time.timeScale);
		balls.removeRunBall (running [1]);
		Assert.Equal (1, Time.timeScale);
	}

	[Fact]
	public void deleteWaringBlockRemovesTheBlocksPastTheLine() {
		Block[] blocks = Play.newGame ();
		blocks [0].transform.localPosition = new Vector3 (-2.5f, 5);
		GameMgr.inst ().blockControl.moveBlock ();
		Play.run ("frames 20");

		GameMgr.inst ().blockControl.deleteWaringBlock ();
		Assert.False (blocks [0].gameObject.activeSelf);
		// Only the block moved past the line goes; every other block stays active.
		Assert.All (blocks.Skip (1), b => Assert.True (b.gameObject.activeSelf));
	}
}

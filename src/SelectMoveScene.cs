/*
 * Declares shared enums for block kinds, sound kinds and game states, plus a struct of integer
 * counters grouped by score bands and challenge round counts; none of it holds logic.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Values start at zero, so a default-initialised field of this type reads as none.
/// </summary>
public enum blockType
{
	none = 0,
	circle = 1,
	triangle = 2,
	diamond = 3,
	pentagon = 4,
	hexagon = 5,
	beBig = 6,
	newBall = 7,
}
public enum soundType
{
	fashe = 0,
	huishou = 1,
	pengzhuang = 2,
	xiaohui = 3,
}

public enum gameState
{
	none = 0,
	gameOver = 1,
	mainUI = 2,
	startRun = 3,
	ballRuning = 4,
	canShoot = 5,
}
/// <summary>
/// Having no access modifier, the struct is internal and visible only inside its own assembly.
/// </summary>
struct gameInfo
{
public int score_0_1k;
	public int score_1_5k;
	public int score_2_1w;
    public int score_3_2w;
		public int score_4_3w;
	public int score_5_5w;
	public int score_6_10w;
    public int score_7_10wMore;
	public int challenge_05round;
	public int challenge_10round;
	public int challenge_20round;
	public int challenge_40round;
    public int challenge_40roundMore;
}

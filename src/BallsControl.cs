/*
 * Runs the ball side of each turn: it spawns or restores balls, launches them one at a time along
 * a staging path, and gathers them for the next turn. startShoot starts Move, which takes the
 * nearest ready ball, walks it through readyPointOne and then readyPointTwo, launches it and adds
 * it to runBalls. removeRunBall moves a ball from runBalls to willReadyBalls. Once none are
 * running and Move has finished, those balls become ready again and the block controller is told
 * to advance. A once-a-second coroutine shows elapsed time, and save and loadSave keep the score
 * and ball count in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BallsControl : MonoBehaviour {

	public float toReadyMoveSpeed = 5;
	public float toReadyDelay = 0.5f;
	public float shootPower = 700;
	public GameObject oriBall;

	public Text timeTxt;
	public Text scoreTxt;

	public int maxBalls = 70;
	public float showSpeedBtnTime = 5;
	/// <summary>
	/// Countdown in seconds used by showAddSpeedBtn; it is reset to showSpeedBtnTime at each
	/// volley.
	/// </summary>
	private float curSpeedBtnTime = 5;

	public Transform readyPointOne;
	public Transform readyPointTwo;

	/// <summary>
	/// readyBalls wait to be launched, runBalls are in flight, and willReadyBalls are done but wait
	/// for the rest of the volley; allBalls holds every ball in creation order and is what save
	/// indexes.
	/// </summary>
	private List<Ball> readyBalls = new List<Ball> ();
	private List<Ball> willReadyBalls = new List<Ball> ();
	private List<Ball> runBalls = new List<Ball> ();
	private List<Ball> allBalls = new List<Ball> ();

	[HideInInspector]
	public int totalBalls;

	/// <summary>
	/// Ball being staged or just launched by Move; it becomes null once Move has launched the last
	/// one, which removeRunBall checks before ending the volley.
	/// </summary>
	private Ball readyBall;

	private int curTime = 0;
	private int curScore= 0;

	private string timeStr = string.Empty;
	private int m;
	private int s;

	private Vector2 shootDir;

	void Awake(){
		GameMgr.inst ().ballsControl = this;
	}

	void Start () {

	}

	public void myStart(){
		curTime = 0;
		curScore = 0;
		totalBalls = 1;


		GameMgr.inst ().canSave = true;

		// The loop runs once, so a new game starts with a single ball whose ID is 1.
		for (int i = 0; i < 1; i++)
		{
			GameObject ball = Instantiate (oriBall);
			ball.transform.parent = transform;

			ball.transform.localPosition = new Vector2 (Random.Range (2.5f, 3.7f), Random.Range (3.6f, 7f));
			ball.GetComponent<Ball> ().ID = i + 1;
		}
		// Collects every child of this transform, so any ball already parented here joins the
		// lists too, and totalBalls becomes the child count.
		foreach(Transform ball in transform){
			readyBalls.Add (ball.GetComponent<Ball> ());
			allBalls.Add (ball.GetComponent<Ball> ());
		}
		totalBalls = readyBalls.Count;

		StartCoroutine (updateTime());

		updateScoreTxt (0);
	}

	public void loadSave(){
		curTime = 0;

		curScore = PlayerPrefs.GetInt ("curScore", curScore);
		totalBalls = PlayerPrefs.GetInt ("totalBalls", totalBalls);

		GameMgr.inst ().canSave = true;

		// Recreates as many balls as the saved totalBalls, each restoring its own state from index
		// i; without a saved key the current totalBalls is used.
		for (int i = 0; i < totalBalls; i++)
		{
			GameObject itemTmp = Instantiate (oriBall);
			Ball ball = itemTmp.GetComponent<Ball> ();
			// 注意这一行，如果忘记 不会显示在这个父物体下
			ball.transform.parent = transform;

			ball.transform.localPosition = new Vector2 (Random.Range (2.5f, 3.7f), Random.Range (3.6f, 7f));
			ball.loadSave (i);

			readyBalls.Add(ball);
			allBalls.Add (ball);
		}

		StartCoroutine (updateTime());
		updateScoreTxt (0);

	}

	public void save(){
		PlayerPrefs.SetInt ("curScore", curScore);
		PlayerPrefs.SetInt ("totalBalls", totalBalls);
		// Indexes allBalls up to totalBalls, so allBalls must hold at least that many balls;
		// createBall keeps the two in step by incrementing one and appending to the other.
		for (int i = 0; i < totalBalls; i++) {
			allBalls [i].save (i);
		}
	}

	public void startShoot(Vector2 dir){
		// The launch velocity is the input direction scaled by shootPower and is shared by every
		// ball in this volley.
		shootDir = dir * shootPower;
		StartCoroutine (Move ());
	}

	/// <summary>
	/// Fires one ball at a time. Each pass takes the ready ball nearest readyPointOne, walks it to
	/// the launch point, launches it, then waits toReadyDelay before the next one; after the last
	/// one it sets readyBall to null at once, so no ball can come back before the volley may end.
	/// </summary>
	IEnumerator Move () {

		while (true) {
			if (readyBalls.Count > 0) {
				readyBall = readyBalls [0];
				// Squared distances are enough to find the nearest ball and avoid square roots.
				float minDis = Vector2.SqrMagnitude (readyPointOne.position - readyBall.transform.position);

				foreach (Ball item in readyBalls) {
					float tmpDis = Vector2.SqrMagnitude (readyPointOne.position - item.transform.position);
					if (tmpDis < minDis) {
						readyBall = item;
						minDis = tmpDis;
					}
				}
				readyBalls.Remove (readyBall);
			} else {
				readyBall = null;
				// Reached only after the last launch; the state change is what lets
				// showAddSpeedBtn's wait loop run.
				GameMgr.inst ().setGameState (gameState.ballRuning);

				StartCoroutine (showAddSpeedBtn ());

				break;
			}
			Debug.Log ("to run ID pre:" + readyBall.ID);

			yield return StartCoroutine (MoveToPoint2 ());

			readyBall.startRun (shootDir);
			addRunBall (readyBall);
			Debug.Log ("to run ID:" + readyBall.ID);
			// There is no delay after the last launch, so the next pass reaches the else branch at
			// once.
			if (readyBalls.Count > 0) {
				yield return new WaitForSeconds (toReadyDelay);
			}
		}
	}


	IEnumerator MoveToPoint1 () {

		// Turns off 2D physics for the ball so MoveTowards alone drives it along the staging path.
		readyBall.GetComponent<Rigidbody2D>().simulated = false;

		// MoveTowards lands exactly on the target once within one step, so the loop ends; at speed
		// 5 and 60 frames a second, each step is about 0.083 units.
		while (readyBall.transform.position != readyPointOne.position)
		{
			readyBall.transform.position = Vector3.MoveTowards (readyBall.transform.position, readyPointOne.position, toReadyMoveSpeed * Time.deltaTime);
			yield return 0;
		}
	}

	IEnumerator MoveToPoint2 () {
		// Staging runs in order: first to readyPointOne, then on to readyPointTwo.
		yield return StartCoroutine (MoveToPoint1());

		while (readyBall.transform.position != readyPointTwo.position)
		{
			readyBall.transform.position = Vector3.MoveTowards (readyBall.transform.position, readyPointTwo.position, toReadyMoveSpeed * Time.deltaTime);
			yield return 0;
		}
	}

	public void addRunBall(Ball ball){
		runBalls.Add (ball);
		Debug.Log (">>>>>>addRunBall Total:" + runBalls.Count+"  ID:"+ball.ID);
	}

	public void createBall(Vector3 pos){
		// The new ball's ID is the incremented count; for example, the 4th ball in play gets ID 4.
		totalBalls++;
		GameObject itemTmp = Instantiate (oriBall);
		itemTmp.transform.position = pos;
		Ball ball = itemTmp.GetComponent<Ball> ();
		ball.resetAndRun ();
		ball.ID = totalBalls;
		// 注意这一行，如果忘记 不会显示在这个父物体下
		ball.transform.parent = transform;
		addRunBall (ball);
		allBalls.Add (ball);
	}

	/// <summary>
	/// The Remove check means a ball reported twice is only counted once. When the last running
	/// ball returns after Move has launched every ball, the waiting balls become ready, time scale
	/// goes back to 1 and the blocks advance.
	/// </summary>
	public void removeRunBall(Ball ball){
		if (runBalls.Remove (ball)) {

			willReadyBalls.Add (ball);

			if (runBalls.Count == 0 && readyBall == null) {

				foreach (Ball item in willReadyBalls) {
					item.isTriggerTopPool = false;
					readyBalls.Add (item);
				}
				willReadyBalls.Clear ();

				// Forces a garbage collection and an asset unload between volleys, while no ball
				// is moving.
				System.GC.Collect();
				Resources.UnloadUnusedAssets();


				GameMgr.inst ().uiControl.showAddSpeedBtn (false);
				// Resets the time scale to 1 for the next turn.
				Time.timeScale = 1;

				GameMgr.inst ().blockControl.moveBlock ();
			}
		}

	}

	public int getScore(){
		return curScore;
	}

	public void updateScoreTxt(int num){
		curScore += num;
		// Score is added to the running total, so updateScoreTxt(0) only refreshes the label.
		scoreTxt.text = curScore + string.Empty;
	}

	IEnumerator updateTime(){
		while (true) {
			// Formats elapsed seconds as mm:ss with zero padding: 125 gives m 2 and s 5, so
			// "02:05"; minutes are not capped, so 3600 shows "60:00".
			m = curTime / 60;
			s = curTime % 60;

			if (m < 10 && s < 10) {
				timeTxt.text = "0" + m + ":0" + s;
			} else if (m < 10) {
				timeTxt.text = "0" + m + ":" + s;
			} else if (s < 10) {
				timeTxt.text = m + ":0" + s;
			} else {
				timeTxt.text = m + ":" + s;
			}
			// The count increases after display, so the first value shown is 00:00.
			curTime++;

			yield return new WaitForSeconds (1);
		}
	}

	// 清除列表中的 ball
	public void clear(){
		// Destroys every ball in each state list at once, then empties all four lists, including
		// allBalls.
		foreach (Ball item in readyBalls) {
			DestroyImmediate (item.gameObject);
		}
		foreach (Ball item in willReadyBalls) {
			DestroyImmediate (item.gameObject);
		}
		foreach (Ball item in runBalls) {
			DestroyImmediate (item.gameObject);
		}

		readyBalls.Clear ();
		willReadyBalls.Clear ();
		runBalls.Clear ();
		allBalls.Clear ();
	}

	IEnumerator showAddSpeedBtn(){
		curSpeedBtnTime = showSpeedBtnTime;
		// Counts down in 0.1 second steps, so 5 seconds is about 50 waits; if the state leaves
		// ballRuning first, the loop ends with time left and the button stays hidden.
		while (GameMgr.inst().GetGameState() == gameState.ballRuning && curSpeedBtnTime > 0) {
			curSpeedBtnTime -= 0.1f;
			yield return new WaitForSeconds (0.1f);
		}
		if (curSpeedBtnTime <= 0) {
			GameMgr.inst ().uiControl.showAddSpeedBtn (true);
		}
	}

	public bool canCreateNewBall(){
		// BlockControl uses this to stop offering the block at blockPbl index 6 once maxBalls is
		// reached.
		return totalBalls < maxBalls;
	}
}

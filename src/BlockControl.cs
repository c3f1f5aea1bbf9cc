/*
 * Owns the field of blocks: it builds the first rows, shifts every block up after each volley and
 * adds a new row, ending the game when a block passes a height limit. Blocks, destroy effects and
 * floating labels all come from one PathologicalGames pool. moveBlock starts one move coroutine
 * per block and counts finishes. The last one calls moveOver, which either shows game over or
 * spawns a row of five or six blocks, chosen by round parity, and returns to canShoot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class BlockControl : MonoBehaviour {

	public Vector2 startPos6;
	public Vector2 startPos5;

	public Vector2 offsetXY6;
	public Vector2 offsetXY5;

	public float moveGapY = 1.1f;

	public float blockGap5 = 1f;
	public float blockGap6 = 0.7f;
	private float blockGap = 0.7f;
	public float blockMoveSpeed = 5;

	/// <summary>
	/// Weights per prefab in blocks, read against a roll of 0 to 99; index 6 is withheld when no
	/// more balls may be created, and the last entry is never picked.
	/// </summary>
	public List<int> blockPbl;
	public List<GameObject> blocks;

	public GameObject destroyEffect;
	public GameObject addTxt;
	public GameObject bigTxt;

	public string poolName = "blockpool";

	private int totalBlocks = 0;

	private List<Transform> blockLst = new List<Transform>();

	/// <summary>
	/// Blocks past the upper height end the game; blocks past the lower one are shaken before play
	/// continues.
	/// </summary>
	private List<Transform> willWaringLst = new List<Transform>();
	private List<Transform> waringLst = new List<Transform>();

	/// <summary>
	/// moveNum counts moves started and moveOverNum moves finished; moveOver runs when they match.
	/// </summary>
	private int moveNum;
	private int moveOverNum;

	[HideInInspector]
	public SpawnPool blockPool;


	void Awake () {
		GameMgr.inst ().blockControl = this;
		blockPool = PoolManager.Pools [poolName];
	}
	void Start () {
	}

	public void save(){
		PlayerPrefs.SetInt ("blocksTotalNum", blockLst.Count);
		for (int i = 0; i < blockLst.Count; i++) {
			Block block = blockLst [i].GetComponent<Block> ();

			block.save (i);
		}
	}

	public void loadSave(){
		// Spawns each saved block from the prefab index stored under its blockType key, then lets
		// the block read its own position and count.
		int num = PlayerPrefs.GetInt ("blocksTotalNum", 0);
		for (int i = 0; i < num; i++) {
			int type = PlayerPrefs.GetInt ("blockType" + i);
			Debug.Log (">>>>>>>>>>>>>" + type+" i:"+i);
			Transform waitSpawn = blockPool.Spawn(blocks[type]);
			waitSpawn.parent = transform;

			totalBlocks ++;
			waitSpawn.GetComponent<Block> ().loadSave (i);
			blockLst.Add (waitSpawn);
		}
	}


	public void myStart(){
		// Three starting rows of six, blockGap6 apart across and moveGapY apart upward.
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 6; j++) {
				Vector2 pos = startPos6 + new Vector2 (j*blockGap6, i*moveGapY);
				createNewBlock (pos);
			}
		}
	}

	private void createNewBlock(Vector2 pos){
		int blockLen = blockPbl.Count;

		int offset = 0;
		// Picks a prefab by cumulative weights: with weights 30 and 25, a roll of 40 passes 30 and
		// falls under 55, giving index 1. Without new balls, the roll range shrinks by blockPbl[6]
		// and the loop stops before index 6; a roll that no weight covers spawns nothing and
		// leaves that cell empty.
		int randomV = Random.Range (0, 100);
		bool isCanCreateNewBall = GameMgr.inst ().ballsControl.canCreateNewBall ();
		if (!isCanCreateNewBall) {
			randomV = Random.Range (0, 100 - blockPbl[6]); 
		}
		int realIndex = -1;

		for (int i = 0; i < blockLen - 1; i++) {
			if (i == 6 && !isCanCreateNewBall) {
				break;
			}
			offset += blockPbl [i];

			if (randomV < offset) {
				realIndex = i;
				break;
			}
		}

		if (realIndex != -1) {
			Transform waitSpawn = blockPool.Spawn (blocks[realIndex]);
			waitSpawn.parent = transform;
			waitSpawn.localPosition = pos;

			float maxNum = GameMgr.inst ().shootControl.round;
			// The count scales with the round: 15% of blocks get 2.5 to 4.5 times it, the rest 0.7
			// to 2 times, rounded up; at round 10 a factor of 1.23 gives 13.
			int finalNum = (int)Mathf.Ceil( Random.Range (0, 1f) >= 0.85 ? maxNum*Random.Range (2.5f, 4.5f) : maxNum * Random.Range (0.7f, 2f)); 

			totalBlocks ++;
			waitSpawn.GetComponent<Block> ().initText (finalNum, totalBlocks);

			blockLst.Add (waitSpawn);
		}
	}

	public void moveBlock(){

		moveNum = 0;
		moveOverNum = 0;

		willWaringLst.Clear ();
		waringLst.Clear ();
		Debug.Log ( ">>>>>>>>>>>>>start moveBlock");
		foreach (Transform item in blockLst) {
			// Every block moves up by moveGapY; with an empty list, moveOver is called directly.
			moveNum ++;
			StartCoroutine (move (item, item.localPosition+new Vector3(0,moveGapY,0)));
		}

		if (moveNum == 0) {
			moveOver ();
		}
	}

	IEnumerator move(Transform target, Vector3 toPos){
		while (target.localPosition != toPos) {
			target.localPosition = Vector3.MoveTowards (target.localPosition, toPos, Time.deltaTime * blockMoveSpeed);
			yield return 0;
		}
		// Heights above 5.72 end the game; heights above 4.65 only mark the block for a shake.
		if (target.localPosition.y > 5.72) {
			waringLst.Add (target);
			GameMgr.inst ().setGameState (gameState.gameOver);
		}else if (target.localPosition.y > 4.65) {
			willWaringLst.Add (target);

		}

		moveOverNum ++;
		if (moveOverNum == moveNum) {
			moveOver ();
		}
	}

	public void deleteWaringBlock(){
		foreach (Transform item in waringLst) {
			removeBlock (item);
		}
	}

	public void moveOver(){

		if (GameMgr.inst ().GetGameState () == gameState.gameOver) {

			if (waringLst.Count > 0) {
				// Turns saving off before the shake; the game-over screen waits the 1.5 s for the
				// shake to finish.
				PlayerPrefs.SetInt ("isSave", 0);
				GameMgr.inst ().canSave = false;
				foreach (Transform item in waringLst) {
					item.DOShakePosition (1.5f, 0.1f, 10, 22, false, false);
				}

				Sequence mySequence = DOTween.Sequence ();
				mySequence.AppendInterval (1.5f);
				mySequence.AppendCallback ( () => {
					GameMgr.inst().uiControl.gameOver();
				});
			} else {
				GameMgr.inst().uiControl.gameOver();
			}
		} else {
			// Even rounds get five blocks and odd rounds six, each shifted by a random fraction of
			// that row's offset.
			int blockNum = GameMgr.inst ().shootControl.round % 2==0 ? 5 : 6;
			float blockGap = blockNum == 5 ? blockGap5 : blockGap6;

			Vector2 startPos = blockNum == 5 ? startPos5 : startPos6;

			Vector2 newOffsetXY = blockNum == 5 ? offsetXY5 : offsetXY6;

			for (int i = 0; i < blockNum; i++) {

				Vector2 pos =startPos + new Vector2 (i*blockGap, 0) + newOffsetXY * Random.Range (-1f, 1f);
				createNewBlock (pos);
			}

			// Shaken blocks delay the return to canShoot by the same 1.5 s.
			if (willWaringLst.Count > 0) {
				foreach (Transform item in willWaringLst) {
					item.DOShakePosition (1.5f, 0.1f, 10, 22, false, false);
				}
				
				Sequence mySequence = DOTween.Sequence ();
				mySequence.AppendInterval (1.5f);
				mySequence.AppendCallback ( () => {
					GameMgr.inst ().setGameState (gameState.canShoot);
				});
			} else {
				GameMgr.inst ().setGameState (gameState.canShoot);
			}
		}
	}

	public void removeBlock(Transform obj){
		// The Remove check guards the despawn, so a block removed twice is despawned only once.
		if (blockLst.Remove (obj)) {
			blockPool.Despawn (obj);
		}
	}

	// didnt gameover 清除
	public void clear(){
		moveNum = 0;
		moveOverNum = 0;

		blockLst.Clear ();
		// DespawnAll also returns the effects and labels, since they share this pool.
		blockPool.DespawnAll ();
	}

}

using UnityEngine;

/// <summary>
/// One ball. It hits blocks, takes the newBall and beBig blocks it passes through, and goes back to
/// the pool the first time it reaches the "topPool" trigger in a volley.
/// </summary>
public class Ball : MonoBehaviour {

	[HideInInspector]
	public int ID;
	[HideInInspector]
	public bool isTriggerTopPool;

	private int hit = 1;
	private Vector3 oriScale;
	private Rigidbody2D rigid;

	void Awake () {
		rigid = GetComponent<Rigidbody2D> ();
		oriScale = transform.localScale;
	}

	public void save(int num){
		PlayerPrefs.SetInt ("ballID" + num, ID);
	}

	public void loadSave(int num){
		ID = PlayerPrefs.GetInt ("ballID" + num, ID);
	}

	/// <summary>
	/// A shot ends the big state that a beBig block gave.
	/// </summary>
	public void startRun(Vector2 force){
		setBig (false);
		rigid.simulated = true;
		rigid.velocity = Vector2.zero;
		rigid.AddForce (force);
		GameMgr.inst ().musicControl.playSound (soundType.fashe);
	}

	/// <summary>
	/// A ball made by a newBall block: normal size and hit, not in the pool, running downward.
	/// </summary>
	public void resetAndRun(){
		isTriggerTopPool = false;
		startRun (Vector2.down * GameMgr.inst ().ballsControl.shootPower);
	}

	private void setBig(bool isBig){
		hit = isBig ? 2 : 1;
		transform.localScale = isBig ? oriScale * 2 : oriScale;
	}

	void OnCollisionEnter2D (Collision2D other) {
		Block block = other.gameObject.GetComponent<Block> ();
		if (block != null) {
			block.updateText (hit);
		}
	}

	void OnTriggerEnter2D (Collider2D other) {
		Block block = other.GetComponent<Block> ();
		if (block != null) {
			if (block.btype == blockType.newBall && GameMgr.inst ().ballsControl.canCreateNewBall ()) {
				GameMgr.inst ().ballsControl.createBall (block.transform.position);
			} else if (block.btype == blockType.beBig) {
				setBig (true);
			}
			block.destroyItem ();
		} else if (other.name == "topPool" && !isTriggerTopPool) {
			isTriggerTopPool = true;
			rigid.simulated = false;
			GameMgr.inst ().musicControl.playSound (soundType.huishou);
			GameMgr.inst ().ballsControl.removeRunBall (this);
		}
	}
}

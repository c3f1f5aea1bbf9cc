/*
 * Block that balls wear down: it shows a remaining count, recolors by that count, and removes
 * itself through BlockControl when the count reaches zero. initText or loadSave sets up a fresh or
 * saved block. Each hit goes through updateText, which adds to the score, plays a sound and either
 * pulses the block or spawns a pooled destroy effect. For the beBig and newBall types there is no
 * count display; destroyItem spawns a floating label for them and removes the block.
 */
using UnityEngine;
using DG.Tweening;

public class Block : MonoBehaviour {
	public blockType btype;

	[HideInInspector]
	public int Id;
	private int curNum;

	private SpriteRenderer mrenderer;
	private int preColorType;

	private DOTween mtween;
	private TextMesh text;
	private Transform childSprite;

	private Vector2 oriScale;
	private bool isTween;

	void Awake () {
		if (btype != blockType.beBig && btype != blockType.newBall) {
			// Requires the name to contain "(", as clone names like "Name(Clone)" do; the part
			// before it names the child holding the sprite and its "text" TextMesh. beBig and
			// newBall skip this, so those fields stay null.
			string name = transform.name.Substring (0, transform.name.IndexOf ("("));
			childSprite = transform.Find (name);
			oriScale = childSprite.localScale;
			text = childSprite.Find ("text").GetComponent<TextMesh> ();
			mrenderer = childSprite.GetComponent<SpriteRenderer> ();
		}
	}

	public void save(int num){
		PlayerPrefs.SetInt ("blockID" + num, Id);
		// Stored as the type minus one, which BlockControl.loadSave uses directly as the index
		// into its blocks prefab list.
		PlayerPrefs.SetInt ("blockType" + num, (int)btype-1);
		PlayerPrefs.SetFloat ("blockTypeX" + num, transform.localPosition.x);
		PlayerPrefs.SetFloat ("blockTypeY" + num, transform.localPosition.y);
		PlayerPrefs.SetFloat ("blockTypeZ" + num, transform.localPosition.z);
		PlayerPrefs.SetInt ("blockAngle" + num, (int)transform.localEulerAngles.z);

		PlayerPrefs.SetInt ("blockTxtNum" + num, curNum);
	}

	public void loadSave(int num){
		Id = PlayerPrefs.GetInt ("blockID" + num, Id);
		// Each key falls back to the block's current value when nothing was saved for index num.
		float xl = PlayerPrefs.GetFloat ("blockTypeX" + num, transform.localPosition.x);
		float yl = PlayerPrefs.GetFloat ("blockTypeY" + num, transform.localPosition.y);
		float zl = PlayerPrefs.GetFloat ("blockTypeZ" + num, transform.localPosition.z);
		int ange = PlayerPrefs.GetInt ("blockAngle" + num, 0);

		curNum = PlayerPrefs.GetInt ("blockTxtNum" + num, curNum);

		transform.localPosition = new Vector3 (xl, yl, zl);

		preColorType = 0;

		if (btype == blockType.beBig || btype == blockType.newBall) {
			// These two types always hold a count of 1 and have no sprite or text child to update.
			curNum = 1;
		} else {
			transform.localEulerAngles = new Vector3 (0, 0, ange);
			text.transform.localEulerAngles = new Vector3 (0, 0, -ange);
			text.text = string.Empty + curNum;

			preColorType = getColorType (curNum);
			changeColor (preColorType);
		}
	}

	public void initText(int num ,int id){
		curNum = num;
		Id = id;
		isTween = false;
		preColorType = 0;

		if (btype == blockType.beBig || btype == blockType.newBall) {
			curNum = 1;
		} else {
			int ange = Random.Range (0, 360);
			// The block gets a random spin and the text gets the opposite spin, so the number
			// stays upright.
			transform.localEulerAngles = new Vector3 (0, 0, ange);
			text.transform.localEulerAngles = new Vector3 (0, 0, -ange);
			text.text = string.Empty + curNum;

			preColorType = getColorType (curNum);
			changeColor (preColorType);
		}
	}

	public void destroyItem() {

		Transform itemTmp = null;

		if (btype == blockType.beBig) {
			itemTmp = GameMgr.inst ().blockControl.blockPool.Spawn (GameMgr.inst ().blockControl.bigTxt);
		} else if (btype == blockType.newBall) {
			itemTmp = GameMgr.inst ().blockControl.blockPool.Spawn (GameMgr.inst ().blockControl.addTxt);
		}
		// Places the label at the block's position, 1 unit lower on z.
		itemTmp.transform.position = transform.position + new Vector3 (0, 0, -1);
		itemTmp.GetComponent<FlyTxt> ().fly ();

		GameMgr.inst ().musicControl.playSound (soundType.xiaohui);
		GameMgr.inst ().blockControl.removeBlock (transform);
	}

	public  void updateText(int num) {
		// Score grows by the full hit amount even past zero: a block at 2 hit for 3 adds 3 points
		// and ends at -1, which still counts as destroyed.
		curNum -= num;

		GameMgr.inst ().ballsControl.updateScoreTxt (num);
		if (curNum <= 0) {
			GameMgr.inst ().musicControl.playSound (soundType.xiaohui);

			Transform itemTmp = GameMgr.inst ().blockControl.blockPool.Spawn (GameMgr.inst ().blockControl.destroyEffect);
			// The effect takes the block's parent and local position, so it appears where the
			// block was, then despawns itself on its own timer.
			itemTmp.parent = transform.parent;
			itemTmp.localPosition = transform.localPosition;
			itemTmp.GetComponent<DestroyTime> ().StartRun ();

			GameMgr.inst ().blockControl.removeBlock (transform);
		} else {
			GameMgr.inst ().musicControl.playSound (soundType.pengzhuang);

			text.text = curNum + string.Empty;
			int colorType = getColorType (curNum);

			changeColor (colorType);

			doTween ();
		}
	}

	public void changeColor(int colorType){
		if (btype == blockType.beBig || btype == blockType.newBall) {
			return;
		}
		int r = 0;
		int g = 0;
		int b = 0;

		switch (colorType) {
		case 1:
			r = 255;
			g = 200;
			b = 65;
			break;
		case 2:
			// 黄色
			r = 255;
			// For example, curNum 4 gives g = 200 + 30 = 230, while 7 would give 260, which is
			// capped to 255.
			g = 200 + (curNum - 1) * 10;
			g = g > 255 ? 255 : g;
			b = 65;
			break;
		case 3:
			// For example, curNum 10 gives r = 255 - 30 = 225, a yellow-green.
			r = 255 - (curNum - 7) * 10;
			g = 255;
			b = 65;
			break;
		case 4:
			// 绿色
			r = 65;
			g = 255;
			b = (curNum - 26) * 10;
			break;
		case 5:
			r = 65;
			g = 255 - (curNum - 45) * 10;
			b = 255;
			break;
		case 6:
			r = 65 + (curNum - 64) * 10;
			g = 65;
			b = 255;
			break;
		case 7:
			r = 255;
			g = 65;
			b = 255 - (curNum - 83) * 10;
			break;
		case 8:
			r = 255;
			g = 65;
			b = 65;
			break;
		default:
			break;
		}

		// Channels are built on a 0 to 255 scale and divided down to Unity's 0 to 1 range.
		mrenderer.color = new Color (r * 1.0f / 255, g * 1.0f / 255, b * 1.0f / 255);
	}

	public int getColorType(int num){
		int type = 0;

		// For example, 30 falls in 27 to 45 and gives type 4, and any count above 102 gives 8.
		if (num == 1) {
			type = 1;
		} else if (2 <= num && num <= 7) {
			type = 2;
		} else if (8 <= num && num <= 26) {
			type = 3;
		} else if (27<= num && num <= 45) {
			type = 4;
		} else if (45 <= num && num <= 64) {
			type = 5;
		} else if (65 <= num && num <= 83) {
			type = 6;
		} else if (84 <= num && num <= 102) {
			type = 7;
		} else {
			type = 8;
		}
		return type;
	}
	/// <summary>
	/// doTween动画
	/// </summary>
	public void doTween() {
		// A hit during a running pulse restarts that tween on childSprite instead of starting
		// another.
		if (isTween) {
			childSprite.DORestart (true);
		} else {
			text.color = new Color (255, 255, 255);
			// From() jumps to scale 1.3 and eases back to the original over 0.15 s; the text is
			// white while this runs and black when it ends.
			childSprite.DOScale (new Vector3 (1.3f, 1.3f, 1f), 0.15f).From ().onComplete = () => {
				isTween = false;
				text.color = new Color (0, 0, 0);
			};
		}
		isTween = true;
	}
}

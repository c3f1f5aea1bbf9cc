// The host's part: builds in code each scene that Unity would load, with the Inspector values that
// ../shared/DESIGN.md gives. Art is left blank: a sprite is a plain SpriteRenderer.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PathologicalGames;

public static class Scenes {
	// Prefabs sit under an inactive holder, so they never wake or update.
	private static Transform prefabs;

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent.
	/// </summary>
	private static GameObject obj(string name, float x = 0, float y = 0, Transform parent = null){
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector2 (x, y);
		return go;
	}

	/// <summary>
	/// Under the inactive holder a prefab is never active in the hierarchy, so frames skip it.
	/// Instantiate's copy has no parent and is active.
	/// </summary>
	private static GameObject prefab(string name){
		return obj (name, 0, 0, prefabs);
	}

	/// <summary>
	/// Engine.Reset marks every old object destroyed, so each scene method calls this first and
	/// gets a fresh prefab holder.
	/// </summary>
	private static void newScene(){
		Engine.Reset ();
		prefabs = obj ("prefabs").transform;
		prefabs.gameObject.SetActive (false);
	}

	/// <summary>
	/// Width and height are full sizes; Engine's overlap test uses half of each.
	/// </summary>
	private static BoxCollider2D box(string name, float x, float y, float width, float height){
		BoxCollider2D box = obj (name, x, y).AddComponent<BoxCollider2D> ();
		box.size = new Vector2 (width, height);
		return box;
	}

	private static GameObject ball(){
		GameObject ball = prefab ("ball");
		ball.AddComponent<SpriteRenderer> ();
		ball.AddComponent<Ball> ();
		// Unsimulated, the ball and its copies stay out of physics until Ball.startRun turns
		// simulation on.
		ball.AddComponent<Rigidbody2D> ().simulated = false;
		// The overlap test multiplies this radius by localScale.x, so a ball made big at scale 2
		// reaches 0.3.
		ball.AddComponent<CircleCollider2D> ().radius = 0.15f;
		return ball;
	}

	private static GameObject flyTxt(string name, string text){
		GameObject fly = prefab (name);
		fly.AddComponent<TextMesh> ().text = text;
		fly.AddComponent<FlyTxt> ();
		return fly;
	}

	private static GameObject block(blockType type){
		GameObject block = prefab (type.ToString ());
		block.AddComponent<Block> ().btype = type;
		CircleCollider2D collider = block.AddComponent<CircleCollider2D> ();
		// The beBig and newBall blocks are triggers that a ball passes through. Every other type
		// is solid, with radius 0.3. Its sprite is a child named after the type, with a black
		// "text" TextMesh below that.
		if (type == blockType.beBig || type == blockType.newBall) {
			block.AddComponent<SpriteRenderer> ();
			collider.radius = 0.25f;
			collider.isTrigger = true;
		} else {
			collider.radius = 0.3f;
			GameObject sprite = obj (type.ToString (), 0, 0, block.transform);
			sprite.AddComponent<SpriteRenderer> ();
			obj ("text", 0, 0, sprite.transform).AddComponent<TextMesh> ().color = new Color (0, 0, 0);
		}
		return block;
	}

	private static Text text(string name, Transform parent){
		return obj (name, 0, 0, parent).AddComponent<Text> ();
	}

	private static GameObject button(string name, Transform parent, UnityEngine.Events.UnityAction onClick){
		GameObject button = obj (name, 0, 0, parent);
		button.AddComponent<Button> ().onClick.AddListener (onClick);
		return button;
	}

	public static void game(){
		newScene ();
		obj ("camera", 0, 2).AddComponent<Camera> ().orthographicSize = 9;
		// With width 1, the walls' inner faces sit at x = -3 and x = 3. The bottom line's top face
		// sits at y = -6.
		box ("wallLeft", -3.5f, 0, 1, 16);
		box ("wallRight", 3.5f, 0, 1, 16);
		box ("bottomLine", 0, -6.5f, 8, 1).gameObject.AddComponent<BottomLine> ();
		// Ball.OnTriggerEnter2D recognises this trigger by the name "topPool", so the name must
		// stay.
		box ("topPool", 0, 6.8f, 8, 1).isTrigger = true;

		// SpawnPool's Awake registers it in PoolManager.Pools under this name.
		obj ("pool").AddComponent<SpawnPool> ().poolName = "blockpool";

		GameObject music = obj ("music");
		music.AddComponent<AudioSource> ();
		MusicControl musicControl = music.AddComponent<MusicControl> ();
		musicControl.sounds = new List<AudioClip> ();
		// MusicControl.playSound indexes this list by (int)soundType, so these names must follow
		// that enum's order.
		foreach (string sound in new [] { "fashe", "huishou", "pengzhuang", "xiaohui" }) {
			musicControl.sounds.Add (new AudioClip { name = sound });
		}

		obj ("shoot").AddComponent<ShootControl> ();

		BallsControl balls = obj ("balls", -1, 3.5f).AddComponent<BallsControl> ();
		balls.readyPointOne = obj ("readyPointOne", 2, 6.6f).transform;
		balls.readyPointTwo = obj ("readyPointTwo", 0, 6).transform;
		balls.oriBall = ball ();

		BlockControl blocks = obj ("blocks").AddComponent<BlockControl> ();
		blocks.startPos6 = new Vector2 (-1.75f, -5);
		blocks.startPos5 = new Vector2 (-2, -5);
		blocks.offsetXY6 = blocks.offsetXY5 = new Vector2 (0.1f, 0.1f);
		// The eight weights add up to 100.
		blocks.blockPbl = new List<int> { 15, 15, 15, 15, 15, 5, 10, 10 };
		blocks.blocks = new List<GameObject> ();
		// One prefab is made for each blockType value from circle through newBall, so the loop
		// depends on those values being contiguous.
		for (blockType type = blockType.circle; type <= blockType.newBall; type++) {
			blocks.blocks.Add (block (type));
		}
		blocks.destroyEffect = prefab ("destroyEffect");
		blocks.destroyEffect.AddComponent<ParticleSystem> ();
		blocks.destroyEffect.AddComponent<DestroyTime> ();
		blocks.addTxt = flyTxt ("addTxt", "+1");
		blocks.bigTxt = flyTxt ("bigTxt", "big");

		Transform canvas = obj ("canvas").AddComponent<Canvas> ().transform;
		UIControl ui = canvas.gameObject.AddComponent<UIControl> ();
		balls.timeTxt = text ("timeTxt", canvas);
		balls.scoreTxt = text ("scoreTxt", canvas);
		ui.mainUI = obj ("mainUI", 0, 0, canvas);
		// The start button's only link is its listener, so it is not stored.
		button ("startBtn", ui.mainUI.transform, ui.startGame);
		ui.continueBtn = button ("continueBtn", ui.mainUI.transform, ui.continueGame);
		ui.speedBtn = button ("speedBtn", canvas, ui.addSpeed);
		// The speed button and game-over panel start hidden until UIControl shows them.
		ui.speedBtn.SetActive (false);
		ui.gameOverUI = obj ("gameOverUI", 0, 0, canvas);
		ui.gameOverUI.SetActive (false);
		ui.gameOverScoreTxt = text ("gameOverScoreTxt", ui.gameOverUI.transform);
		button ("restartBtn", ui.gameOverUI.transform, ui.restart);
	}

	public static void clicktest(){
		newScene ();
		obj ("eventSystem").AddComponent<EventSystem> ();
		GameObject canvas = obj ("canvas");
		canvas.AddComponent<Canvas> ();
		canvas.AddComponent<GraphicRaycaster> ();
		canvas.AddComponent<ClickTest> ();
		Text uiText = text ("text", canvas.transform);
		uiText.text = "UI";
		uiText.rect = new Rect (100, 100, 400, 200);
	}

	public static void dotweentest(){
		newScene ();
		dotweenTest test = obj ("dotweenTest").AddComponent<dotweenTest> ();
		test.ball = ball ();
		test.addTxt = flyTxt ("addTxt", "+1");
		test.bigTxt = flyTxt ("bigTxt", "big");
	}

	public static void forcetest(){
		newScene ();
		// The body has no CircleCollider2D, so physics moves it by its velocity but never tests it
		// for contacts.
		GameObject test = obj ("forceTest");
		test.AddComponent<SpriteRenderer> ();
		test.AddComponent<Rigidbody2D> ();
		forceTest force = test.AddComponent<forceTest> ();
		force.toPos = obj ("toPos", 2, 2);
		force.readyBall = obj ("readyBall", -2, 2).transform;
	}
}

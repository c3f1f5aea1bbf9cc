using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu, the speed button and the game-over panel. Its public methods are the buttons'
/// onClick listeners.
/// </summary>
public class UIControl : MonoBehaviour {

	public GameObject mainUI;
	public GameObject continueBtn;
	public GameObject speedBtn;
	public GameObject gameOverUI;
	public Text gameOverScoreTxt;

	void Awake(){
		GameMgr.inst ().uiControl = this;
	}

	void Start () {
		GameMgr.inst ().setGameState (gameState.mainUI);
		// Continue is offered only when a game in progress was saved.
		continueBtn.SetActive (PlayerPrefs.GetInt ("isSave", 0) == 1);
	}

	public void startGame(){
		mainUI.SetActive (false);
		GameMgr.inst ().shootControl.round = 1;
		Time.timeScale = 1;

		GameMgr.inst ().ballsControl.myStart ();
		GameMgr.inst ().blockControl.myStart ();
		GameMgr.inst ().setGameState (gameState.canShoot);
	}

	public void continueGame(){
		mainUI.SetActive (false);
		GameMgr.inst ().shootControl.round = PlayerPrefs.GetInt ("round", 1);

		GameMgr.inst ().ballsControl.loadSave ();
		GameMgr.inst ().blockControl.loadSave ();
		GameMgr.inst ().setGameState (gameState.canShoot);
	}

	public void addSpeed(){
		Time.timeScale = 2;
	}

	public void showAddSpeedBtn(bool isShow){
		speedBtn.SetActive (isShow);
	}

	public void gameOver(){
		gameOverScoreTxt.text = GameMgr.inst ().ballsControl.getScore () + string.Empty;
		gameOverUI.SetActive (true);
	}

	/// <summary>
	/// clear() leaves BallsControl's timer running, so its coroutines are stopped first.
	/// </summary>
	public void restart(){
		gameOverUI.SetActive (false);
		GameMgr.inst ().ballsControl.StopAllCoroutines ();
		GameMgr.inst ().ballsControl.clear ();
		GameMgr.inst ().blockControl.clear ();
		startGame ();
	}

	void OnApplicationQuit(){
		GameMgr.inst ().save ();
	}
}

using UnityEngine;

/// <summary>
/// Made on first use, so any Awake may call inst(). Each controller registers itself here in its
/// Awake; it also holds the game state and saves a game in progress.
/// </summary>
public class GameMgr {
	private static GameMgr instance;

	public BallsControl ballsControl;
	public BlockControl blockControl;
	public UIControl uiControl;
	public MusicControl musicControl;
	public ShootControl shootControl;

	public bool canSave;

	private gameState state = gameState.none;

	public static GameMgr inst(){
		if (instance == null) {
			instance = new GameMgr ();
		}
		return instance;
	}

	public void setGameState(gameState state){
		this.state = state;
	}

	public gameState GetGameState(){
		return state;
	}

	public void save(){
		if (canSave) {
			PlayerPrefs.SetInt ("isSave", 1);
			PlayerPrefs.SetInt ("round", shootControl.round);
			ballsControl.save ();
			blockControl.save ();
		}
	}
}

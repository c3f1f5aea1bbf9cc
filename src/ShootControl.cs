using UnityEngine;

/// <summary>
/// Counts the rounds and shoots the volley toward the point where the mouse button is released.
/// </summary>
public class ShootControl : MonoBehaviour {

	[HideInInspector]
	public int round = 1;

	void Awake(){
		GameMgr.inst ().shootControl = this;
	}

	void Update () {
		if (GameMgr.inst ().GetGameState () == gameState.canShoot && Input.GetMouseButtonUp (0)) {
			BallsControl ballsControl = GameMgr.inst ().ballsControl;
			Vector2 toPos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			Vector2 fromPos = ballsControl.readyPointTwo.position;

			GameMgr.inst ().setGameState (gameState.startRun);
			round++;
			ballsControl.startShoot ((toPos - fromPos).normalized);
		}
	}
}

using UnityEngine;

/// <summary>
/// Only logs what touches it.
/// </summary>
public class BottomLine :  MonoBehaviour {
	void Start () {

	}

	void Update () {

	}


	void OnTriggerEnter2D (Collider2D other) {
		Debug.Log (other.gameObject.name);

	}

	void OnCollisionEnter2D (Collision2D other) {
		Debug.Log ("bottomLine:" +other.gameObject.name);

	}
}

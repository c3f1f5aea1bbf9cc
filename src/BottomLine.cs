using UnityEngine;

/// <summary>
/// Only logs what touches it. It uses the 3D callbacks, so it gets no events from 2D colliders.
/// </summary>
public class BottomLine :  MonoBehaviour {
	void Start () {

	}

	void Update () {

	}


	void OnTriggerEnter (Collider other) {
		Debug.Log (other.gameObject.name);

	}

	void OnCollisionEnter (Collision other) {
		Debug.Log ("bottomLine:" +other.gameObject.name);

	}
}

/*
 * Component with an empty Start and no other behavior.
 */
using UnityEngine;

public class BottomWillLine : MonoBehaviour {
	void Start () {

	}
}

using UnityEngine;

/// <summary>
/// Empty component; attaching it adds no behaviour beyond being a MonoBehaviour.
/// </summary>
public class Switch : MonoBehaviour {


	// Use this for initialization
	void  Start () {
	
	}

}

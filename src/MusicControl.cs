using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the game's sounds, one clip for each soundType in the order of that enum.
/// </summary>
public class MusicControl : MonoBehaviour {

	public List<AudioClip> sounds;

	private AudioSource audioSource;

	void Awake(){
		GameMgr.inst ().musicControl = this;
		audioSource = GetComponent<AudioSource> ();
	}

	public void playSound(soundType type){
		audioSource.PlayOneShot (sounds [(int)type]);
	}
}

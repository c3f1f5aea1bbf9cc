/*
 * Plays a pooled particle effect and returns it to the block pool two seconds later through a
 * DOTween sequence.
 */
using UnityEngine;
using DG.Tweening;

public class DestroyTime : MonoBehaviour {

	public void StartRun(){
		GetComponent<ParticleSystem> ().Play ();

		Sequence mySequence = DOTween.Sequence ();
		mySequence.AppendInterval (2f);
		mySequence.AppendCallback (()=>{
			GameMgr.inst().blockControl.blockPool.Despawn(transform);
		});
	}
}

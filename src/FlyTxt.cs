/*
 * Floats a pooled label 0.5 units up over 0.8 s with an eased finish, holds it 0.5 s, then
 * despawns it into the block pool.
 */
using UnityEngine;
using DG.Tweening;

public class FlyTxt : MonoBehaviour {
	public void fly(){
		Sequence mySequence = DOTween.Sequence ();
		mySequence.Append (transform.DOMoveY (transform.position.y + 0.5f, 0.8f).SetEase (Ease.OutCubic));
		mySequence.AppendInterval (0.5f);
		mySequence.AppendCallback (()=>{
			GameMgr.inst().blockControl.blockPool.Despawn(transform);
		});

	}
}

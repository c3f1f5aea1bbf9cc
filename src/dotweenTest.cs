/*
 * Tests DOTween on its own transform: Start shakes it, and an on-screen Stop button rewinds that
 * shake, spawns copies of two text prefabs, and tweens one copy upward before destroying it.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class dotweenTest : MonoBehaviour
{  
    public GameObject ball;
    public GameObject addTxt;
    public GameObject bigTxt;

	// Use this for initialization
	void Start () {
        // 震动
        this.transform.DOShakePosition(1.5f, 0.15f, 10, 22f);

	}


    void onComplete() {
        Debug.Log("mtween finish........");
    }

    void UpdateTweenED(Vector3 num)
    {
    }

    void onKill() {
        Debug.Log("on kill");
    }

	// Update is called once per frame
	void Update () {
	
	}


    void OnGUI()
    {
        // IMGUI draws a 100 by 100 button at screen point (250, 400) and returns true only on the
        // frame it is clicked.
        if (GUI.Button(new Rect(250, 400, 100, 100), "Stop"))
        {
            // DORewind sends the tweens on this transform back to their start, which undoes the
            // shake offset.
            this.transform.DORewind();

            Debug.Log(">>>>>>>>>>>>>>>>>>>stop");

            // This copy is only placed; no tween or destroy is attached to it.
            GameObject oneObj = GameObject.Instantiate(addTxt);
            oneObj.transform.position = new Vector3(0, 1.5f);

            GameObject bigObj = GameObject.Instantiate(bigTxt);
            bigObj.transform.position = new Vector3(0, 1);

            // The steps run in order: a 0.5 s rise to y = 2, a 0.5 s pause, then the callback, so
            // the copy lives about one second.
            Sequence mySequence = DOTween.Sequence();
            mySequence.Append(bigObj.transform.DOMoveY(2, 0.5f).SetEase(Ease.OutCubic));
            mySequence.AppendInterval(0.5f);
            mySequence.AppendCallback(() => {
                Object.DestroyImmediate(bigObj);
            });
        }
    }

   
	
}

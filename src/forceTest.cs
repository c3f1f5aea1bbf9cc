/*
 * Tests 2D physics and vector maths: Start logs a signed angle between two vectors and a
 * rounded-up value, a coroutine steps a ball toward a target, and three IMGUI buttons push, sleep
 * or wake the attached Rigidbody2D.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class forceTest : MonoBehaviour
{
    public GameObject toPos;

    public Transform readyBall;



	// Use this for initialization
	void Start () {

        Vector2 forceDir = new Vector2(-100,-1);
        Vector2 forceTrail = new Vector2(-10,0);

        // Acos of the dot product of two unit vectors gives an unsigned angle from 0 to 180
        // degrees; (-100, -1) against (-10, 0) is about 0.57 degrees.
        float angle = (Mathf.Acos(Vector2.Dot(forceDir.normalized, forceTrail.normalized))) * Mathf.Rad2Deg;
        // The sign depends only on forceTrail.x, so here -10 < 0 makes the logged angle about
        // -0.57.
        angle *= forceTrail.x < 0 ? -1 : 1;
        Debug.Log(">>>>>>>>>>>>>>angle:" + angle);


        // Mathf.Ceil rounds up, so 1.2 logs 2.
        Debug.Log(">>>>>>>>>>>GGGGG:" + Mathf.Ceil(1.2f));

	}
	
    IEnumerator MoveToPoint1()
    {
        // MoveTowards returns the target exactly once it is within one step, so this equality test
        // ends the loop.
        while (readyBall.transform.position!= toPos.transform.position)
        {
            // Each step covers at most 10 * deltaTime, which is 10 units per second whatever the
            // frame rate.
            readyBall.transform.position = Vector3.MoveTowards(readyBall.transform.position,
                                                               toPos.transform.position,
                                                               10 * Time.deltaTime);

            // Yielding 0 waits one frame before the next step.
            yield return 0;
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnGUI()
    {
        if (GUI.Button(new Rect(100,200,100,100),"addforce"))
        {
            // Each impulse has magnitude 2: first along +x, then velocity is zeroed, then one
            // along the 45-degree diagonal.
            this.GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 0).normalized * 2, ForceMode2D.Impulse);
            this.GetComponent<Rigidbody2D>().velocity = new Vector3(0, 0, 0);
            this.GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 10).normalized * 2, ForceMode2D.Impulse);

        }
        if (GUI.Button(new Rect(250,200,100,100),"resetforce"))
        {
            // Sleep stops the body being simulated until it is woken.
            this.GetComponent<Rigidbody2D>().Sleep();

        }
        if (GUI.Button(new Rect(400,200,100,100),"wakeUp"))
        {
            this.GetComponent<Rigidbody2D>().WakeUp();
        }
    }





}

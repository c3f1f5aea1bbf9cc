/*
 * Each frame, tests in three ways whether the first touch is over UI and shows the three results
 * as OnGUI labels. The finger-ID check asks the EventSystem directly. The position check raycasts
 * through every raycaster. The canvas check uses only the GraphicRaycaster on this object's
 * Canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ClickTest: MonoBehaviour {
	private string str1 = "1111111111";
	private string str2 = "2222222222";
	private string str3 = "3333333333";
	void Start() {

	}
	void Update() {

		if (Input.touchCount > 0) {

			//返回值为true 指针正在被触控，现在在触控到的手指ID所对应的手指位置确认是否是UI上
			if (IsPointerOverUIObject (Input.GetTouch (0).fingerId)) {
				Debug.Log ("方法一： 点击在UI上");
				str1 = "u";
			}else{
				str1 = "uuuuuuuuuuuuuuu";
			}
			//A: 判断是否是在UGUI上 //返回第一个接触屏幕的手指位置，是否在UI上
			if (IsPointerOverUIObject (Input.GetTouch (0).position)) {
				Debug.Log ("方法二： 点击在UI 上");
				str2 = "o";
			}else{
				str2 = "ooooooooooooo";
			}
			// 判断点击位置
			if (IsPointerOverUIObject (GetComponent<Canvas> (), Input.GetTouch (0).position)) {
				Debug.Log ("方法三： 点击在UI 上");
				str3 = "p";
			}else{
				str3 = "ppppppppppppp";
			}
		}
	}


	private void OnGUI()
	{
		GUI.Label (new Rect (100, 100, 400, 200), str1);
		GUI.Label (new Rect (100, 400, 400, 200), str2);
		GUI.Label (new Rect (100, 700, 400, 200), str3);
	}


	public bool IsPointerOverUIObject(Vector2 screenPosition) {
		// UGUI 射线拾取 处理，判断EventSystem是否为空，判断是否选中UGUI上的对像
		//判断是否有鼠标，触控的值是传鼠标手指的位置，或触到手指位置处，是否有UGUI物体
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = screenPosition;
		List<RaycastResult> results = new List<RaycastResult>();
		// Any hit from any raycaster counts as being over UI.
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

		return results.Count > 0;
	}


	// 指定画布是否与指定的位置触碰到
	public bool IsPointerOverUIObject(Canvas canvas, Vector2 screenPosition) {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = screenPosition;

		GraphicRaycaster uiRaycaster = canvas.gameObject.GetComponent<GraphicRaycaster>();
		List<RaycastResult> results = new List<RaycastResult>();
		uiRaycaster.Raycast(eventDataCurrentPosition, results);

		return results.Count > 0;
	}



	public bool IsPointerOverUIObject(int fingerID) {
		// The finger ID selects which touch pointer the EventSystem checks.
		return EventSystem.current.IsPointerOverGameObject(fingerID);
	}
}

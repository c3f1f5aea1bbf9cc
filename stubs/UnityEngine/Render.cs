// Plain stand-in of the Unity engine (not Unity itself): rendering and sound that only hold state, the camera,
// input that the host hands in, GUI, and the UI with its raycasts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
	public class SpriteRenderer : Component {
		public Color color = new Color (1, 1, 1);
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = new Color (1, 1, 1);
	}

	public class ParticleSystem : Component {
		/// <summary>Nothing is drawn here.</summary>
		public void Play () { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound: " + clip.name);
	}

	public class Canvas : Component { }

	public class Camera : Component {
		public float orthographicSize = 5;

		public static Camera main => Object.FindObjectsOfType<Camera> ().FirstOrDefault ();

		public Vector3 ScreenToWorldPoint (Vector3 position) {
			float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
			return transform.position + new Vector3 ((position.x / Screen.width - 0.5f) * width, (position.y / Screen.height - 0.5f) * height, position.z);
		}
	}

	public struct Touch {
		public int fingerId;
		public Vector2 position;
	}

	/// <summary>What the host hands in holds for the next frame only.</summary>
	public static class Input {
		static Touch[] touches = new Touch[0];
		static bool mouseUp;

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => touches.Length;
		public static Touch GetTouch (int index) => touches [index];
		public static bool GetMouseButtonUp (int button) => button == 0 && mouseUp;

		/// <summary>The mouse is pressed and released at a screen pixel, origin bottom left.</summary>
		public static void Click (float x, float y) {
			mousePosition = new Vector3 (x, y);
			mouseUp = true;
		}

		/// <summary>Finger 0 touches the screen at a pixel, origin bottom left.</summary>
		public static void TouchScreen (float x, float y) => touches = new [] { new Touch { position = new Vector2 (x, y) } };

		internal static void endFrame () {
			touches = new Touch[0];
			mouseUp = false;
		}
	}

	/// <summary>GUI coordinates start at the top left. drawn holds what OnGUI drew in the last frame.</summary>
	public static class GUI {
		public static List<string> drawn = new List<string> ();

		public static void Label (Rect position, string text) => drawn.Add ("label \"" + text + "\"");

		public static bool Button (Rect position, string text) {
			drawn.Add ("button \"" + text + "\": click " + (position.x + position.width / 2) + " " + (Screen.height - position.y - position.height / 2));
			return Input.GetMouseButtonUp (0) && position.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		UnityAction calls;

		public void AddListener (UnityAction call) => calls += call;
		public void Invoke () => calls?.Invoke ();
	}
}

namespace UnityEngine.UI {
	/// <summary>rect is the graphic's place on the screen in pixels, origin bottom left, for hit tests.</summary>
	public class Graphic : Component {
		public Rect rect;
		public Color color = new Color (1, 1, 1);
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Button : Component {
		public UnityEvent onClick = new UnityEvent ();
	}

	public class GraphicRaycaster : Component {
		/// <summary>The active graphics of this canvas under the point.</summary>
		public void Raycast (PointerEventData eventData, List<RaycastResult> resultAppendList) {
			foreach (Graphic graphic in Object.FindObjectsOfType<Graphic> ().Where (g => g.rect.Contains (eventData.position))) {
				for (Transform t = graphic.transform; t != null; t = t.parent) {
					if (t == transform) {
						resultAppendList.Add (new RaycastResult { gameObject = graphic.gameObject });
					}
				}
			}
		}
	}
}

namespace UnityEngine.EventSystems {
	public class EventSystem : MonoBehaviour {
		public static EventSystem current;

		void Awake () => current = this;

		public void RaycastAll (PointerEventData eventData, List<RaycastResult> raycastResults) {
			foreach (UI.GraphicRaycaster raycaster in Object.FindObjectsOfType<UI.GraphicRaycaster> ()) {
				raycaster.Raycast (eventData, raycastResults);
			}
		}

		/// <summary>Whether the touch with that finger id is over a UI graphic.</summary>
		public bool IsPointerOverGameObject (int pointerId) {
			var results = new List<RaycastResult> ();
			for (int i = 0; i < Input.touchCount; i++) {
				if (Input.GetTouch (i).fingerId == pointerId) {
					RaycastAll (new PointerEventData (this) { position = Input.GetTouch (i).position }, results);
				}
			}
			return results.Count > 0;
		}
	}

	public class PointerEventData {
		public Vector2 position;

		public PointerEventData (EventSystem eventSystem) { }
	}

	public struct RaycastResult {
		public GameObject gameObject;
	}
}

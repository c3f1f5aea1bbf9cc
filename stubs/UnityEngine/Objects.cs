// Plain stand-in of the Unity engine (not Unity itself): objects, components, transforms, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// Copies the prefab with its children and components. Public fields are copied, and those that
		/// point into the prefab point into the copy; then the copy wakes.
		/// </summary>
		public static GameObject Instantiate (GameObject original) {
			var map = new Dictionary<Object, Object> ();
			GameObject copy = original.copy (map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					foreach (FieldInfo field in pair.Key.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
						object value = field.GetValue (pair.Key);
						field.SetValue (pair.Value, value is Object obj && map.TryGetValue (obj, out Object mapped) ? mapped : value);
					}
				}
			}
			foreach (MonoBehaviour behaviour in copy.tree ().OfType<MonoBehaviour> ()) {
				behaviour.awake ();
			}
			return copy;
		}

		/// <summary>Only game objects are destroyed in this game.</summary>
		public static void DestroyImmediate (Object obj) {
			var gameObject = (GameObject)obj;
			gameObject.transform.parent = null;
			foreach (Component component in gameObject.tree ()) {
				component.gameObject.destroyed = true;
			}
			Engine.objects.RemoveAll (o => o.destroyed);
		}

		public static T[] FindObjectsOfType<T> () where T : Component => Engine.scene ().OfType<T> ().ToArray ();
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();

		public GameObject (string name = "New Game Object") {
			this.name = name;
			transform = AddComponent<Transform> ();
			Engine.objects.Add (this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) => activeSelf = value;
		public T AddComponent<T> () where T : Component => (T)add (typeof (T));
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		internal Component add (Type type) {
			var component = (Component)Activator.CreateInstance (type);
			component.gameObject = this;
			components.Add (component);
			return component;
		}

		/// <summary>Every component of this object and of its children, depth first.</summary>
		internal IEnumerable<Component> tree () => components.Concat (transform.children.SelectMany (child => child.gameObject.tree ()));

		internal GameObject copy (Dictionary<Object, Object> map) {
			var copy = new GameObject (name) { activeSelf = activeSelf };
			map [this] = copy;
			map [transform] = copy.transform;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.localEulerAngles = transform.localEulerAngles;
			foreach (Component component in components.Skip (1)) {
				map [component] = copy.add (component.GetType ());
			}
			foreach (Transform child in transform.children) {
				child.gameObject.copy (map).transform.setParent (copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}

	/// <summary>Position is composed by translation only; the scene never rotates or scales a parent.</summary>
	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}

		/// <summary>A new parent keeps the world position.</summary>
		public Transform parent {
			get => parentTransform;
			set {
				Vector3 world = position;
				setParent (value);
				position = world;
			}
		}

		internal void setParent (Transform value) {
			parentTransform?.children.Remove (this);
			parentTransform = value;
			value?.children.Add (this);
		}

		public Transform Find (string name) => children.FirstOrDefault (child => child.name == name);
		public IEnumerator GetEnumerator () => children.ToList ().GetEnumerator ();
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine> ();

		internal void awake () {
			awoken = true;
			Engine.send (this, "Awake");
		}

		/// <summary>Runs the routine at once up to its first yield.</summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			var coroutine = new Coroutine { routine = routine };
			coroutines.Add (coroutine);
			coroutine.next ();
			return coroutine;
		}

		public void StopAllCoroutines () => coroutines.Clear ();
	}

	/// <summary>
	/// A routine waits a frame (null or 0), some scaled seconds, or the end of another coroutine. A wait
	/// ends 1e-4 s early at most, since 0.02f is a little under 0.02 and 50 frames would fall short of 1 s.
	/// </summary>
	public class Coroutine {
		internal IEnumerator routine;
		internal bool done;
		object wait;
		double until;
		int frame;

		internal bool ready => Engine.frameCount > frame && (wait is Coroutine other ? other.done : Time.now >= until - 1e-4);

		internal void next () {
			done = !routine.MoveNext ();
			wait = done ? null : routine.Current;
			until = wait is WaitForSeconds seconds ? Time.now + seconds.seconds : 0;
			frame = Engine.frameCount;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
}

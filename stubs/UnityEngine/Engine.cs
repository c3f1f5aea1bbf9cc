// Plain stand-in of the Unity engine (not Unity itself): the frame loop that the host calls, and plain 2D physics
// without gravity. A body with simulated off and its colliders are out of the simulation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static int frameCount;
		static HashSet<(Collider2D, Collider2D)> triggered = new HashSet<(Collider2D, Collider2D)> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>Empties the scene before the host builds another.</summary>
		public static void Reset () {
			objects.ForEach (o => o.destroyed = true);
			objects.Clear ();
			triggered.Clear ();
			Time.timeScale = 1;
		}

		internal static List<Component> scene () => objects.Where (o => o.activeInHierarchy).SelectMany (o => o.components).ToList ();

		/// <summary>One frame of 0.02 s times Time.timeScale.</summary>
		public static void Frame () {
			frameCount++;
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			Time.now += Time.deltaTime;
			var behaviours = scene ().OfType<MonoBehaviour> ().ToList ();
			behaviours.Where (b => !b.awoken).ToList ().ForEach (b => b.awake ());
			foreach (MonoBehaviour behaviour in behaviours.Where (b => !b.started)) {
				behaviour.started = true;
				send (behaviour, "Start");
			}
			physics ();
			each ("Update");
			foreach (MonoBehaviour behaviour in scene ().OfType<MonoBehaviour> ()) {
				foreach (Coroutine coroutine in behaviour.coroutines.ToList ().Where (c => c.ready)) {
					coroutine.next ();
				}
				behaviour.coroutines.RemoveAll (c => c.done);
			}
			GUI.drawn.Clear ();
			each ("OnGUI");
			Input.endFrame ();
		}

		/// <summary>The player quits: OnApplicationQuit to every behaviour, then PlayerPrefs are written.</summary>
		public static void Quit () {
			each ("OnApplicationQuit");
			PlayerPrefs.Save ();
		}

		static void each (string message) {
			foreach (MonoBehaviour behaviour in scene ().OfType<MonoBehaviour> ()) {
				if (behaviour.gameObject.activeInHierarchy) {
					send (behaviour, message);
				}
			}
		}

		/// <summary>Calls the message by name, public or private, as Unity does.</summary>
		internal static void send (Component component, string message, object argument = null) {
			var key = (component.GetType (), message);
			if (!methods.TryGetValue (key, out MethodInfo method)) {
				methods [key] = method = key.Item1.GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			method?.Invoke (component, method.GetParameters ().Length == 0 ? null : new [] { argument });
		}

		static void sendAll (GameObject gameObject, string message, object argument) {
			gameObject.components.OfType<MonoBehaviour> ().ToList ().ForEach (b => send (b, message, argument));
		}

		static void physics () {
			List<Component> components = scene ();
			// A body taken out of the simulation loses its contacts, so it enters a trigger anew.
			triggered.RemoveWhere (pair => pair.Item1.GetComponent<Rigidbody2D> ()?.simulated == false);
			foreach (Rigidbody2D body in components.OfType<Rigidbody2D> ().Where (b => b.simulated)) {
				body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
				var circle = body.GetComponent<CircleCollider2D> ();
				if (circle == null) {
					continue;
				}
				foreach (Collider2D other in components.OfType<Collider2D> ()) {
					if (!body.simulated || !body.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy || other.gameObject == body.gameObject || other.GetComponent<Rigidbody2D> ()?.simulated == false) {
						continue;
					}
					float depth = overlap (circle, other, out Vector2 normal);
					if (depth <= 0) {
						triggered.Remove ((circle, other));
					} else if (other.isTrigger) {
						if (triggered.Add ((circle, other))) {
							sendAll (body.gameObject, "OnTriggerEnter2D", other);
							sendAll (other.gameObject, "OnTriggerEnter2D", circle);
						}
					} else {
						// Reflects the velocity off the contact and pushes the body out.
						float along = Vector2.Dot (body.velocity, normal);
						if (along < 0) {
							body.velocity = body.velocity - normal * (2 * along);
						}
						body.transform.position += (Vector3)(normal * depth);
						sendAll (body.gameObject, "OnCollisionEnter2D", new Collision2D { collider = other });
						sendAll (other.gameObject, "OnCollisionEnter2D", new Collision2D { collider = circle });
					}
				}
			}
		}

		/// <summary>How deep the circle reaches into the other collider, and the normal that pushes it out.</summary>
		static float overlap (CircleCollider2D circle, Collider2D other, out Vector2 normal) {
			Vector2 apart = circle.transform.position - other.transform.position;
			float radius = circle.radius * circle.transform.localScale.x;
			if (other is BoxCollider2D box) {
				float depthX = box.size.x / 2 + radius - Math.Abs (apart.x);
				float depthY = box.size.y / 2 + radius - Math.Abs (apart.y);
				normal = depthX < depthY ? new Vector2 (Math.Sign (apart.x), 0) : new Vector2 (0, Math.Sign (apart.y));
				return Math.Min (depthX, depthY);
			}
			normal = apart.normalized;
			return ((CircleCollider2D)other).radius * other.transform.localScale.x + radius - apart.magnitude;
		}
	}

	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public bool simulated = true;
		public float mass = 1;

		public void AddForce (Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
			velocity = velocity + force * ((mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1) / mass);
		}

		public void Sleep () => velocity = Vector2.zero;

		/// <summary>A body woken without velocity or gravity keeps still.</summary>
		public void WakeUp () { }
	}

	public class Collider2D : Component {
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);
	}

	public class Collision2D {
		public Collider2D collider;
		public GameObject gameObject => collider.gameObject;
	}
}

// Small working replacement of DOTween (not DOTween itself): tweens of a transform's position and scale, shakes and
// sequences, run on scaled time from a hidden behaviour's Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback ();

	/// <summary>
	/// Only two eases exist here, and an unset ease is Linear. DOTween's default ease is OutQuad.
	/// </summary>
	public enum Ease { Linear, OutCubic }

	public class DOTween {
		internal static List<Tween> running = new List<Tween> ();
		static GameObject runner;

		internal static T play<T> (T tween) where T : Tween {
			if (runner == null || !runner.activeInHierarchy) {
				running.Clear ();
				runner = new GameObject ("[DOTween]");
				runner.AddComponent<TweenRunner> ();
			}
			running.Add (tween);
			return tween;
		}

		public static Sequence Sequence () => play (new Sequence ());
	}

	class TweenRunner : MonoBehaviour {
		void Update () {
			foreach (Tween tween in DOTween.running.ToList ()) {
				if (tween.step (Time.deltaTime) >= 0) {
					DOTween.running.Remove (tween);
				}
			}
		}
	}

	public abstract class Tween {
		public TweenCallback onComplete;
		internal Transform target;

		/// <summary>Advances by dt; returns the time left over once the tween is complete, else -1.</summary>
		internal abstract float step (float dt);
	}

	public class Tweener : Tween {
		internal Action<Vector3> setter;
		internal Vector3 start, end;
		internal float duration, elapsed, shake;
		internal bool fadeOut;
		internal Ease ease;
		static System.Random random = new System.Random ();

		internal void apply (float t) {
			float eased = ease == Ease.OutCubic ? 1 - (1 - t) * (1 - t) * (1 - t) : t;
			Vector3 value = start + (end - start) * eased;
			if (shake > 0 && t < 1) {
				value = value + new Vector3 ((float)random.NextDouble () * 2 - 1, (float)random.NextDouble () * 2 - 1) * (shake * (fadeOut ? 1 - t : 1));
			}
			setter?.Invoke (value);
		}

		internal override float step (float dt) {
			elapsed += dt;
			bool complete = elapsed >= duration - 1e-4f;
			apply (complete ? 1 : elapsed / duration);
			if (!complete) {
				return -1;
			}
			onComplete?.Invoke ();
			return Math.Max (0, elapsed - duration);
		}
	}

	/// <summary>Its tweens, intervals and callbacks run one after another.</summary>
	public class Sequence : Tween {
		List<Tween> items = new List<Tween> ();

		public Sequence Append (Tween tween) {
			DOTween.running.Remove (tween);
			items.Add (tween);
			return this;
		}

		public Sequence AppendInterval (float interval) => Append (new Tweener { duration = interval });
		public Sequence AppendCallback (TweenCallback callback) => Append (new Tweener { onComplete = callback });

		internal override float step (float dt) {
			while (items.Count > 0) {
				dt = items [0].step (dt);
				if (dt < 0) {
					return -1;
				}
				items.RemoveAt (0);
			}
			onComplete?.Invoke ();
			return dt;
		}
	}

	public static class TweenExtensions {
		static Tweener to (Transform target, Vector3 start, Vector3 end, float duration, Action<Vector3> setter) {
			return DOTween.play (new Tweener { target = target, start = start, end = end, duration = duration, setter = setter });
		}

		public static Tweener DOMoveY (this Transform target, float endValue, float duration) {
			Vector3 start = target.position;
			return to (target, start, new Vector3 (start.x, endValue, start.z), duration, v => target.position = v);
		}

		public static Tweener DOScale (this Transform target, Vector3 endValue, float duration) {
			return to (target, target.localScale, endValue, duration, v => target.localScale = v);
		}

		/// <summary>Shakes around where it began and ends there.</summary>
		public static Tweener DOShakePosition (this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) {
			// In this stub vibrato, randomness and snapping are ignored, and the offset is fresh
			// uniform noise each frame. DOTween uses them to shape the shake.
			Tweener tween = to (target, target.position, target.position, duration, v => target.position = v);
			tween.shake = strength;
			tween.fadeOut = fadeOut;
			return tween;
		}

		/// <summary>The target's running tweens start over.</summary>
		public static void DORestart (this Transform target, bool includeDelay = true) {
			// includeDelay is ignored in this stub.
			foreach (Tweener tween in DOTween.running.OfType<Tweener> ().Where (t => t.target == target)) {
				tween.elapsed = 0;
				tween.apply (0);
			}
		}

		/// <summary>The target's running tweens go back to their start and stop.</summary>
		public static void DORewind (this Transform target) {
			// Here the tweens are removed from the running list, so they cannot play again.
			// DOTween rewinds and pauses them.
			foreach (Tweener tween in DOTween.running.OfType<Tweener> ().Where (t => t.target == target).ToList ()) {
				tween.setter (tween.start);
				DOTween.running.Remove (tween);
			}
		}

		public static T SetEase<T> (this T tween, Ease ease) where T : Tweener {
			tween.ease = ease;
			return tween;
		}

		/// <summary>The target jumps to the given value and tweens back to where it was.</summary>
		public static T From<T> (this T tween) where T : Tweener {
			(tween.start, tween.end) = (tween.end, tween.start);
			tween.apply (0);
			return tween;
		}
	}
}

// Stand-in for HOTween: a hidden driver object moves each named float property or field linearly
// over the duration after the delay, frame by frame, then calls OnComplete.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {
	public delegate void TweenCallback();

	public class TweenParms {
		internal Dictionary<string, float> props = new Dictionary<string, float>();
		internal float delay;
		internal TweenCallback onComplete;

		public TweenParms Prop(string name, object endValue) {
			// Only numeric end values work in this stub, since Convert.ToSingle throws on others,
			// unlike HOTween, which also tweens Vector3 and Color.
			props[name] = System.Convert.ToSingle(endValue);
			return this;
		}

		public TweenParms Delay(float seconds) {
			delay = seconds;
			return this;
		}

		public TweenParms OnComplete(TweenCallback callback) {
			onComplete = callback;
			return this;
		}
	}

	public static class HOTween {
		private static TweenDriver driver;

		public static void To(object target, float duration, TweenParms parms) {
			if(driver == null) {
				GameObject go = new GameObject("HOTween");
				go.hidden = true;
				driver = go.AddComponent<TweenDriver>();
			}
			driver.tweens.Add(new Tween(target, duration, parms));
		}
	}

	internal class Tween {
		public object target;
		public float duration;
		public TweenParms parms;
		public float elapsed;
		public Dictionary<string, float> from;

		public Tween(object target, float duration, TweenParms parms) {
			this.target = target;
			this.duration = duration;
			this.parms = parms;
		}

		public float this[string name] {
			get {
				PropertyInfo p = target.GetType().GetProperty(name);
				return p != null ? (float)p.GetValue(target) : (float)target.GetType().GetField(name).GetValue(target);
			}
			set {
				PropertyInfo p = target.GetType().GetProperty(name);
				if(p != null) {
					p.SetValue(target, value);
				} else {
					target.GetType().GetField(name).SetValue(target, value);
				}
			}
		}
	}

	internal class TweenDriver : MonoBehaviour {
		public List<Tween> tweens = new List<Tween>();

		void Update() {
			foreach(Tween tween in tweens.ToArray()) {
				tween.elapsed += Time.deltaTime;
				if(tween.elapsed < tween.parms.delay) {
					continue;
				}
				if(tween.from == null) {
					tween.from = new Dictionary<string, float>();
					foreach(string name in tween.parms.props.Keys) {
						tween.from[name] = tween[name];
					}
				}
				float t = tween.duration > 0 ? System.Math.Min(1f, (tween.elapsed - tween.parms.delay) / tween.duration) : 1f;
				foreach(KeyValuePair<string, float> prop in tween.parms.props) {
					tween[prop.Key] = tween.from[prop.Key] + (prop.Value - tween.from[prop.Key]) * t;
				}
				if(t >= 1f) {
					tweens.Remove(tween);
					if(tween.parms.onComplete != null) {
						tween.parms.onComplete();
					}
				}
			}
		}
	}
}

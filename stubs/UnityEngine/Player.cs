// The stand-in's own host (not Unity API): runs frames of 1/30 s, sends Start and Update, fires
// due Invokes, lists the scene's roots and unloads it. Also the stand-in for Unity's Time.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Player {
		internal class Pending {
			public MonoBehaviour target;
			public string method;
			public double time;

			public Pending(MonoBehaviour target, string method, double time) {
				this.target = target;
				this.method = method;
				this.time = time;
			}
		}

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Pending> invokes = new List<Pending>();

		public static List<GameObject> Roots {
			get {
				List<GameObject> list = new List<GameObject>();
				foreach(GameObject go in roots) {
					if(!go.hidden) {
						list.Add(go);
					}
				}
				return list;
			}
		}

		/// <summary>
		/// Runs frames of 1/30 s for that many seconds, at least one frame.
		/// </summary>
		public static void Run(float seconds) {
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30 - 0.001));
			for(int i = 0; i < frames; i++) {
				Frame();
			}
		}

		public static void Unload() {
			foreach(GameObject go in roots.ToArray()) {
				Object.Destroy(go);
			}
			invokes.Clear();
			Resources.cache.Clear();
			Time.timeScale = 1;
		}

		internal static List<Component> LiveComponents() {
			List<Component> list = new List<Component>();
			foreach(GameObject go in roots.ToArray()) {
				go.Collect(list, true);
			}
			return list;
		}

		private static void Frame() {
			Time.deltaTime = Time.timeScale / 30f;
			Time.now += Time.deltaTime;
			List<Component> list = LiveComponents();
			foreach(Component c in list) {
				if(!c.started && c.Alive()) {
					c.started = true;
					GameObject.Send(c, "Start");
				}
			}
			foreach(Component c in list) {
				if(c.Alive()) {
					GameObject.Send(c, "Update");
				}
			}
			List<Pending> due = new List<Pending>();
			foreach(Pending p in invokes.ToArray()) {
				if(p.time <= Time.now + 0.0001) {
					due.Add(p);
					invokes.Remove(p);
				}
			}
			foreach(Pending p in due) {
				if(p.target) {
					GameObject.Send(p.target, p.method);
				}
			}
		}
	}

	public static class Time {
		internal static double now;
		public static float deltaTime;
		public static float timeScale = 1;

		public static float time {
			get { return (float)now; }
		}
	}
}

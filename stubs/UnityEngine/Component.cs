// Stand-in for Unity's Component, Transform and MonoBehaviour: only what this project calls.
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal bool awoken;
		internal bool enabledSent;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}

		internal bool Alive() {
			return !destroyed && gameObject.activeInHierarchy;
		}
	}

	public class Transform : Component {
		internal List<Transform> children = new List<Transform>();
		private Transform parentTransform;
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return parentTransform; }
			set {
				if((object)parentTransform != null) {
					parentTransform.children.Remove(this);
				} else {
					Player.roots.Remove(gameObject);
				}
				parentTransform = value;
				if((object)value != null) {
					value.children.Add(this);
				} else if(gameObject.live) {
					Player.roots.Add(gameObject);
				}
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		/// <summary>
		/// Matches only a direct child's exact name in this stub, unlike Unity, which also follows
		/// a path such as "a/b".
		/// </summary>
		public Transform FindChild(string name) {
			foreach(Transform child in children) {
				if(child.name == name) {
					return child;
				}
			}
			return null;
		}
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Calls the named method after time seconds of game time, unless this component is
		/// destroyed by then.
		/// </summary>
		public void Invoke(string methodName, float time) {
			Player.invokes.Add(new Player.Pending(this, methodName, Time.time + time));
		}
	}
}

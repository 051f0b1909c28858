// Stand-in for Unity's Object: only what this project calls. A destroyed object equals null.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		private string objectName;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		private static bool IsNull(Object o) {
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			if(IsNull(a) || IsNull(b)) {
				return IsNull(a) && IsNull(b);
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public override bool Equals(object o) {
			return base.Equals(o);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return GetType().Name;
		}

		/// <summary>
		/// Builds a new live copy of a prefab asset, named "name(Clone)", and wakes it.
		/// </summary>
		public static Object Instantiate(Object original) {
			GameObject asset = (GameObject)original;
			GameObject copy = Resources.Build(asset.prefabPath);
			copy.name = asset.name + "(Clone)";
			copy.transform.localScale = asset.transform.localScale;
			copy.transform.localPosition = asset.transform.localPosition;
			Player.roots.Add(copy);
			copy.Wake();
			return copy;
		}

		public static void Destroy(Object obj) {
			GameObject go = obj as GameObject;
			if(IsNull(go)) {
				return;
			}
			go.SendAll("OnDisable");
			go.transform.parent = null;
			Player.roots.Remove(go);
			go.MarkDestroyed();
		}

		public static void DontDestroyOnLoad(Object obj) {
			// No scene loads here: nothing to keep.
		}

		public static Object FindObjectOfType(Type type) {
			foreach(Component c in Player.LiveComponents()) {
				if(type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}
	}
}

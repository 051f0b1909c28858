// Stand-in for Unity's GameObject: only what this project calls, plus the messages Unity sends.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// Imitates Unity's GameObject; objects built outside the scene stay asleep until Wake puts
	/// their hierarchy in it.
	/// </summary>
	public class GameObject : Object {
		internal bool live;
		internal bool hidden;
		internal string prefabPath;
		private bool active = true;
		private List<Component> components = new List<Component>();
		private Transform ownTransform;

		public GameObject(string name) : this(name, true) {
			Player.roots.Add(this);
		}

		internal GameObject(string name, bool live) {
			this.name = name;
			this.live = live;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
		}

		public Transform transform {
			get { return ownTransform; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (ownTransform.parent == null || ownTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if(value == active) {
				return;
			}
			if(!value) {
				SendAll("OnDisable");
			}
			active = value;
			if(value && live) {
				Wake();
			}
		}

		public T GetComponent<T>() where T : Component {
			foreach(Component c in components) {
				if(c is T) {
					return (T)c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			List<T> list = new List<T>();
			foreach(Component c in components) {
				if(c is T) {
					list.Add((T)c);
				}
			}
			return list.ToArray();
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if(live && activeInHierarchy) {
				Wake();
			}
			return c;
		}

		/// <summary>
		/// First active object in the scene with that name, depth first from the roots.
		/// </summary>
		public static GameObject Find(string name) {
			// Names are matched whole here, while Unity also reads a name containing '/' as a
			// path.
			foreach(Component c in Player.LiveComponents()) {
				if(c.gameObject.name == name) {
					return c.gameObject;
				}
			}
			return null;
		}

		internal void Collect(List<Component> list, bool activeOnly) {
			if(activeOnly && !active) {
				return;
			}
			list.Add(ownTransform);
			list.AddRange(components);
			foreach(Transform child in ownTransform.children.ToArray()) {
				child.gameObject.Collect(list, activeOnly);
			}
		}

		/// <summary>
		/// Puts the hierarchy in the scene and sends Awake (once) and OnEnable to each component on
		/// an active object.
		/// </summary>
		internal void Wake() {
			List<Component> list = new List<Component>();
			Collect(list, false);
			foreach(Component c in list) {
				c.gameObject.live = true;
			}
			foreach(Component c in list) {
				if(!c.awoken && c.Alive()) {
					c.awoken = true;
					Send(c, "Awake");
				}
				if(!c.enabledSent && c.Alive()) {
					c.enabledSent = true;
					Send(c, "OnEnable");
				}
			}
		}

		internal void SendAll(string message) {
			List<Component> list = new List<Component>();
			Collect(list, false);
			foreach(Component c in list) {
				if(c.enabledSent) {
					c.enabledSent = false;
					Send(c, message);
				}
			}
		}

		internal void MarkDestroyed() {
			List<Component> list = new List<Component>();
			Collect(list, false);
			foreach(Component c in list) {
				c.destroyed = true;
				c.gameObject.destroyed = true;
			}
		}

		/// <summary>
		/// Calls the named method with no parameters, any visibility, found on the component's class
		/// or a base class.
		/// </summary>
		internal static void Send(Component c, string message) {
			for(Type t = c.GetType(); t != null; t = t.BaseType) {
				MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if(m != null) {
					// Exceptions reach the caller here, while Unity logs them and carries on.
					m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}
	}
}

// Stand-in for Unity's Resources: loads the plain prefab files, text tables and blank sound
// placeholders kept in Resources/ beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine {
	public static class Resources {
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();

		public static Object Load(string path) {
			Object asset;
			if(cache.TryGetValue(path, out asset)) {
				return asset;
			}
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(file);
			if(File.Exists(file + ".prefab")) {
				asset = Build(path);
			} else if(File.Exists(file + ".txt")) {
				TextAsset text = new TextAsset();
				text.text = File.ReadAllText(file + ".txt");
				asset = text;
			} else if(Directory.Exists(folder) && Directory.GetFiles(folder, Path.GetFileName(file) + ".*").Length > 0) {
				asset = new AudioClip();
			} else {
				return null;
			}
			asset.name = Path.GetFileName(path);
			cache[path] = asset;
			return asset;
		}

		/// <summary>
		/// Builds a prefab outside the scene. The first line names the root's component; "field=N"
		/// makes N blank children, "field=path" or "field.sub=path" loads a resource. Other public
		/// fields still null whose type is GameObject or a stand-in component get a blank child
		/// named after the field.
		/// </summary>
		internal static GameObject Build(string path) {
			string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab"));
			Dictionary<string, string> sets = new Dictionary<string, string>();
			for(int i = 1; i < lines.Length; i++) {
				int split = lines[i].IndexOf('=');
				if(split > 0) {
					sets[lines[i].Substring(0, split).Trim()] = lines[i].Substring(split + 1).Trim();
				}
			}
			GameObject go = new GameObject(Path.GetFileName(path), false);
			go.prefabPath = path;
			Fill(go.AddComponent(FindType(lines[0].Trim())), "", sets);
			return go;
		}

		private static Type FindType(string name) {
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type type = assembly.GetType(name);
				if(type != null) {
					return type;
				}
			}
			throw new TypeLoadException("No class " + name);
		}

		private static void Fill(Component c, string prefix, Dictionary<string, string> sets) {
			foreach(FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				string key = prefix + f.Name;
				string value;
				int count;
				if(sets.TryGetValue(key, out value)) {
					if(int.TryParse(value, out count)) {
						Array array = Array.CreateInstance(f.FieldType.GetElementType(), count);
						for(int i = 0; i < count; i++) {
							array.SetValue(Blank(f.FieldType.GetElementType(), c.gameObject, f.Name + i, key, sets), i);
						}
						f.SetValue(c, array);
					} else {
						f.SetValue(c, Load(value));
					}
				} else if(f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType.Assembly == typeof(Object).Assembly))) {
					f.SetValue(c, Blank(f.FieldType, c.gameObject, f.Name, key, sets));
				}
			}
		}

		private static object Blank(Type type, GameObject parent, string name, string key, Dictionary<string, string> sets) {
			GameObject child = new GameObject(name, false);
			child.transform.parent = parent.transform;
			if(type == typeof(GameObject)) {
				return child;
			}
			if(type == typeof(Transform)) {
				return child.transform;
			}
			Component c = child.AddComponent(type);
			Fill(c, key + ".", sets);
			return c;
		}
	}
}

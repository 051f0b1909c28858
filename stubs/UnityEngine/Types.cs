// Stand-ins for Unity's small types: Vector3, Color, Debug, Application, Random, TextAsset,
// AudioClip, AudioSource and PlayerPrefs. Only what this project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	/// <summary>
	/// Unity compares Vector3 values with == approximately, treating vectors a tiny distance apart
	/// as equal; this stub requires every component to match exactly.
	/// </summary>
	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3(1, 1, 1); }
		}

		public static bool operator ==(Vector3 a, Vector3 b) {
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}

		public override bool Equals(object o) {
			return o is Vector3 && this == (Vector3)o;
		}

		public override int GetHashCode() {
			return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode();
		}

		public override string ToString() {
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	/// <summary>
	/// Unity's Color also has an alpha component a; this stub has only r, g and b.
	/// </summary>
	public struct Color {
		public float r, g, b;

		public Color(float r, float g, float b) {
			this.r = r;
			this.g = g;
			this.b = b;
		}

		public static Color white {
			get { return new Color(1, 1, 1); }
		}

		public static Color gray {
			get { return new Color(0.5f, 0.5f, 0.5f); }
		}
	}

	public static class Debug {
		/// <summary>
		/// Unity writes to its own console; this stub prints the message to standard output.
		/// </summary>
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		/// <summary>
		/// The browser is the device's: the URL is printed.
		/// </summary>
		public static void OpenURL(string url) {
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Random {
		private static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool mute;
		private bool playing;

		public bool isPlaying {
			get { return playing; }
		}

		/// <summary>
		/// No sound plays in this stub, so isPlaying stays true from the first Play on; in Unity it
		/// turns false once the clip ends.
		/// </summary>
		public void Play() {
			playing = true;
		}

		public override string ToString() {
			return "AudioSource " + (clip ? clip.name : "-") + (mute ? " muted" : "") + (playing ? " playing" : "");
		}
	}

	/// <summary>
	/// Kept in playerprefs.txt beside the program, one key=value a line, written on every SetInt.
	/// </summary>
	public static class PlayerPrefs {
		private static string FilePath {
			get { return Path.Combine(AppContext.BaseDirectory, "playerprefs.txt"); }
		}

		private static Dictionary<string, int> Read() {
			Dictionary<string, int> prefs = new Dictionary<string, int>();
			if(File.Exists(FilePath)) {
				foreach(string line in File.ReadAllLines(FilePath)) {
					int split = line.IndexOf('=');
					if(split > 0) {
						prefs[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
					}
				}
			}
			return prefs;
		}

		public static bool HasKey(string key) {
			return Read().ContainsKey(key);
		}

		public static int GetInt(string key) {
			int value;
			Read().TryGetValue(key, out value);
			return value;
		}

		public static void SetInt(string key, int value) {
			Dictionary<string, int> prefs = Read();
			prefs[key] = value;
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, int> pair in prefs) {
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(FilePath, lines);
		}
	}
}

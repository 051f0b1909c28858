// The host's part: loads the main page, runs frames, takes typed taps and prints the screen.
// A tap is "<object name> <method> [argument]"; "wait <seconds>" runs that long.
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Program {
	public static void Main() {
		Object.Instantiate(Resources.Load("Prefabs/main"));
		UIManager.Instance.Init();
		// Run(0) still runs one frame, since Math.Max(1, ceil(-0.001)) is 1, so Start has run on
		// the new page before the first print.
		Player.Run(0);
		Print();
		string line;
		while((line = System.Console.ReadLine()) != null) {
			if(line.Trim().Length == 0) {
				continue;
			}
			try {
				// Gives at most three words, so an argument may hold spaces: "Label SetMessage
				// hello there" gives words[2] = "hello there".
				Tap(line.Trim().Split(' ', 3, System.StringSplitOptions.RemoveEmptyEntries));
			} catch(System.Exception e) {
				// A failed tap only prints its exception's type and message, and reading goes on.
				System.Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}
	}

	private static void Tap(string[] words) {
		if(words[0] == "wait") {
			// "wait 0.5" runs ceil(15 - 0.001) = 15 frames; the invariant culture means the
			// decimal point is always '.'.
			Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			Print();
			return;
		}
		GameObject target = GameObject.Find(words[0]);
		if(target == null) {
			throw new System.ArgumentException("no active object " + words[0]);
		}
		foreach(MonoBehaviour component in target.GetComponents<MonoBehaviour>()) {
			foreach(MethodInfo method in component.GetType().GetMethods()) {
				ParameterInfo[] parameters = method.GetParameters();
				// Takes the first public method with that name and exactly as many parameters as
				// there are arguments, which is 0 or 1 here.
				if(method.Name != words[1] || parameters.Length != words.Length - 2) {
					continue;
				}
				object[] args = new object[parameters.Length];
				if(args.Length == 1) {
					System.Type type = parameters[0].ParameterType;
					// Enums parse by member name, and other types convert with the invariant
					// culture.
					args[0] = type.IsEnum ? System.Enum.Parse(type, words[2]) : System.Convert.ChangeType(words[2], type, CultureInfo.InvariantCulture);
				}
				// DoNotWrapExceptions lets Main print the method's own exception rather than a
				// TargetInvocationException.
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, args, null);
				Player.Run(0);
				Print();
				return;
			}
		}
		throw new System.MissingMethodException("no method " + (words.Length > 1 ? words[1] : "") + " on " + words[0]);
	}

	private static void Print() {
		System.Console.WriteLine("--------");
		foreach(GameObject root in Player.Roots) {
			Print(root, "");
		}
	}

	private static void Print(GameObject go, string indent) {
		// An inactive object is skipped with its whole subtree.
		if(!go.activeSelf) {
			return;
		}
		string line = indent + go.name;
		foreach(Component component in go.GetComponents<Component>()) {
			// Only components whose type sits in the same assembly as GameObject are listed,
			// through their ToString.
			if(component.GetType().Assembly == typeof(GameObject).Assembly) {
				line += "  " + component;
			}
		}
		System.Console.WriteLine(line);
		for(int i = 0; i < go.transform.childCount; i++) {
			Print(go.transform.GetChild(i).gameObject, indent + "  ");
		}
	}
}
